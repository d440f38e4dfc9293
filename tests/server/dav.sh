#!/usr/bin/env bash
# Starts or stops UpperDAV's test WebDAV server (Debian's Apache with mod_dav) on 127.0.0.1.
#   bash tests/server/dav.sh start|stop
# Site: http://127.0.0.1:8088/dav/ (HTTPS, self-signed: https://127.0.0.1:8443/dav/), user upper, password davpass.
# UPPERDAV_DAV_RUN (default /tmp/upperdav-dav) is its run folder; the DAV folder is $UPPERDAV_DAV_RUN/dav.
set -e
run=${UPPERDAV_DAV_RUN:-/tmp/upperdav-dav}
here=$(cd "$(dirname "$0")" && pwd)
case "$1" in
start)
    mkdir -p "$run/dav" "$run/lock"
    [ -f "$run/cert.pem" ] || openssl req -x509 -newkey rsa:2048 -nodes -keyout "$run/key.pem" -out "$run/cert.pem" \
        -days 30 -subj "/CN=localhost" 2>/dev/null
    htpasswd -cb "$run/htpasswd" upper davpass 2>/dev/null
    chown -R www-data:www-data "$run/dav" "$run/lock"
    sed "s|@RUN@|$run|g" "$here/httpd.conf" > "$run/httpd.conf"
    apache2 -f "$run/httpd.conf" -k start
    ;;
stop)
    apache2 -f "$run/httpd.conf" -k stop
    ;;
*)
    echo "usage: $0 start|stop" >&2
    exit 2
    ;;
esac
