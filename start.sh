#!/usr/bin/env bash
# Builds and starts the whole shop on this machine: PostgreSQL with the shop's schema and data,
# the SQL Server stand-in (stubs/TdsServer), the mail server and the web host (Mono's FastCGI
# server behind nginx). Everything it starts keeps its pid, log and data under .run/;
# ./stop.sh stops it again.
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD
RUN=$ROOT/.run
WEB_PORT=${WEB_PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9010}

./stop.sh >/dev/null 2>&1 || true
mkdir -p "$RUN/mail/new" "$RUN/mail/cur" "$RUN/mail/tmp" "$RUN/nginx"

dotnet build src/Eshop.csproj -nologo -v q
dotnet build stubs/TdsServer/TdsServer.csproj -c Release -nologo -v q

pg_ctlcluster 15 main start 2>/dev/null || true
bash db/create.sh >"$RUN/db.log" 2>&1

dotnet stubs/TdsServer/bin/Release/net10.0/TdsServer.dll >"$RUN/tds.log" 2>&1 &
echo $! >"$RUN/tds.pid"

/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox "$RUN/mail" \
    >"$RUN/smtp.log" 2>&1 &
echo $! >"$RUN/smtp.pid"

fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:$FASTCGI_PORT \
    >"$RUN/web.log" 2>&1 &
echo $! >"$RUN/web.pid"

cat >"$RUN/nginx.conf" <<CONF
daemon off;
pid $RUN/nginx/nginx.pid;
error_log $RUN/nginx/error.log;
events {}
http {
    access_log $RUN/nginx/access.log;
    client_body_temp_path $RUN/nginx;
    fastcgi_temp_path $RUN/nginx;
    server {
        listen 127.0.0.1:$WEB_PORT;
        root $ROOT/src;
        location = / { return 302 /Eshop/Default.aspx; }
        location / {
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
nginx -c "$RUN/nginx.conf" >"$RUN/nginx/stderr.log" 2>&1 &
echo $! >"$RUN/nginx.pid"

# The first request compiles the pages, which takes a while.
for i in $(seq 1 120); do
    if curl -sf -o /dev/null "http://127.0.0.1:$WEB_PORT/Eshop/Default.aspx"; then
        echo "The shop runs at http://127.0.0.1:$WEB_PORT/"
        echo "The mail server keeps what it receives in $RUN/mail/new"
        exit 0
    fi
    sleep 1
done
echo "The shop did not answer; see the logs in $RUN" >&2
exit 1
