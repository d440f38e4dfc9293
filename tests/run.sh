#!/usr/bin/env bash
# The README's test command: installs the Debian packages when they are missing, builds, starts Xvfb and
# the test WebDAV server (tests/server/dav.sh), runs every test, and stops what it started.
set -u
cd "$(dirname "$0")/.."
packages="mono-devel libmono-system-windows-forms4.0-cil libmono-system-web4.0-cil xvfb apache2 apache2-utils openssl gcc"
if ! dpkg -s $packages >/dev/null 2>&1; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $packages >/dev/null || exit 1
fi
export DISPLAY=:97 MONO_IOMAP=all
Xvfb :97 -screen 0 1280x1024x24 >/dev/null 2>&1 &
xvfb=$!
bash tests/server/dav.sh start || { kill $xvfb; exit 1; }
timeout 1200 dotnet test tests/UpperDAV.Tests --blame-hang-timeout 180s --blame-hang-dump-type none
ret=$?
bash tests/server/dav.sh stop
kill $xvfb
exit $ret
