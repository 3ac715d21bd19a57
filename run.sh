#!/usr/bin/env bash
# ./run.sh test   builds and runs the tests.
# ./run.sh start  builds the site and serves it on http://127.0.0.1:$PORT/ (PORT defaults to 8080).
# Both start MariaDB when it is not running and load the schema.
set -euo pipefail
cd "$(dirname "$0")"

mysqladmin ping >/dev/null 2>&1 || service mariadb start >/dev/null
mysql < CourseManager.Domain/schema.sql

case "${1:-}" in
test)
    dotnet test tests/CourseManager.Tests/CourseManager.Tests.csproj
    ;;
start)
    dotnet build CourseManager.WebUI/CourseManager.WebUI.csproj
    PORT=${PORT:-8080}
    FASTCGI_PORT=${FASTCGI_PORT:-9000}
    conf=$(mktemp -d)
    cat > "$conf/nginx.conf" <<NGINX
pid $conf/nginx.pid;
error_log $conf/error.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:$PORT;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
        }
    }
}
NGINX
    nginx -c "$conf/nginx.conf" -p "$conf"
    trap 'nginx -c "$conf/nginx.conf" -p "$conf" -s stop' EXIT
    fastcgi-mono-server4 /applications=/:"$PWD/CourseManager.WebUI" /socket=tcp:127.0.0.1:$FASTCGI_PORT
    ;;
*)
    echo "usage: $0 test|start" >&2
    exit 2
    ;;
esac
