#!/usr/bin/env bash
# Builds the program and runs all tests. Starts Xvfb and the IMAP server stand-in when they are not
# already running.
set -eu
cd "$(dirname "$0")/.."
export DISPLAY="${DISPLAY:-:99}" MONO_IOMAP=all
if ! xdpyinfo >/dev/null 2>&1; then
  Xvfb "$DISPLAY" -screen 0 1280x1024x24 >/dev/null 2>&1 &
  for _ in $(seq 100); do xdpyinfo >/dev/null 2>&1 && break; sleep 0.1; done
fi
if ! (exec 3<>/dev/tcp/127.0.0.1/10143) 2>/dev/null; then
  bash stubs/imap-server.sh start 10143 me@gmail.test secret "${TMPDIR:-/tmp}/elrovel-imap"
fi
dotnet test tests/ElroVel.Tests.csproj
