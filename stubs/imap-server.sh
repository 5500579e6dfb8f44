#!/usr/bin/env bash
# Stand-in for Gmail's IMAP server: starts or stops Debian's dovecot on 127.0.0.1 with one user.
#   imap-server.sh start PORT USER PASSWORD DIR   mail, settings and pid under DIR
#   imap-server.sh stop DIR
set -eu
here=$(cd "$(dirname "$0")" && pwd)
case "${1:-}" in
start)
  port=$2 user=$3 password=$4 dir=$(realpath -m "$5")
  mkdir -p "$dir/run" "$dir/state" "$dir/mail"
  chown dovecot:dovecot "$dir/mail"
  printf '%s:{PLAIN}%s\n' "$user" "$password" > "$dir/users"
  sed -e "s|@DIR@|$dir|g" -e "s|@PORT@|$port|g" "$here/dovecot.conf" > "$dir/dovecot.conf"
  dovecot -c "$dir/dovecot.conf"
  for _ in $(seq 50); do
    (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && exit 0
    sleep 0.1
  done
  echo "imap-server: dovecot did not open port $port; see $dir/dovecot.log" >&2
  exit 1
  ;;
stop)
  dir=$(realpath -m "$2")
  [ -f "$dir/run/master.pid" ] || exit 0
  pid=$(cat "$dir/run/master.pid")
  kill "$pid" 2>/dev/null || exit 0
  while kill -0 "$pid" 2>/dev/null; do sleep 0.1; done
  ;;
*)
  echo "usage: $0 start PORT USER PASSWORD DIR | stop DIR" >&2
  exit 2
  ;;
esac
