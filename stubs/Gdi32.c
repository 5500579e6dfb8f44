/* Stand-in for the Windows Gdi32.dll call CreateRoundRectRgn, which Mono does not have. It is
 * built into libGdi32.so beside the exe and returns the rounded rectangle as a libgdiplus region,
 * the handle that Mono's Region.FromHrgn takes. */
typedef void *GpPath;
typedef void *GpRegion;

int GdipCreatePath(int fillMode, GpPath *path);
int GdipAddPathArcI(GpPath path, int x, int y, int width, int height, float startAngle, float sweepAngle);
int GdipClosePathFigure(GpPath path);
int GdipCreateRegionPath(GpPath path, GpRegion *region);
int GdipDeletePath(GpPath path);

void *CreateRoundRectRgn(int left, int top, int right, int bottom, int widthEllipse, int heightEllipse)
{
    GpPath path = 0;
    GpRegion region = 0;
    if (GdipCreatePath(0, &path) != 0)
        return 0;
    GdipAddPathArcI(path, left, top, widthEllipse, heightEllipse, 180, 90);
    GdipAddPathArcI(path, right - widthEllipse, top, widthEllipse, heightEllipse, 270, 90);
    GdipAddPathArcI(path, right - widthEllipse, bottom - heightEllipse, widthEllipse, heightEllipse, 0, 90);
    GdipAddPathArcI(path, left, bottom - heightEllipse, widthEllipse, heightEllipse, 90, 90);
    GdipClosePathFigure(path);
    GdipCreateRegionPath(path, &region);
    GdipDeletePath(path);
    return region;
}
