namespace ElroVel
{
    /// <summary>
    /// The product the windows run as; the windows only hold it.
    /// </summary>
    public class Product
    {
    }
}
