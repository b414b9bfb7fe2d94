#!/usr/bin/env bash
# ./run.sh       builds and serves src/ at http://127.0.0.1:8080/ until stopped.
# ./run.sh test  builds, serves on other loopback ports, runs the tests and exits with their status.
set -eu
cd "$(dirname "$0")"
port=8080 fcgi=9000
[ "${1:-}" = test ] && port=8081 fcgi=9001
dotnet build src -v q -nologo
run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:$port;
        root $PWD/src;
        location / {
            include /etc/nginx/fastcgi.conf;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$fcgi;
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:$fcgi & mono=$!
nginx -c "$run/nginx.conf" -g 'daemon off;' & web=$!
trap 'kill $mono $web; rm -rf "$run"' EXIT
echo "serving http://127.0.0.1:$port/"
if [ "${1:-}" = test ]; then
    for i in $(seq 60); do curl -sf -o /dev/null "http://127.0.0.1:$port/Account/Login" && break; sleep 1; done
    ICOMPLIANCE_URL="http://127.0.0.1:$port/" dotnet test tests -nologo
else
    wait
fi
