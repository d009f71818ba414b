#!/usr/bin/env bash
# Starts PrideRix.Net: builds the site, creates its database from App_Data/schema.sql when it is
# missing, and serves it with fastcgi-mono-server4 (MONO_IOMAP=all) behind nginx on PORT (80 by
# default). As the host's scheduler would, it requests manageNews/Setup/JF_Task.aspx once an hour.
# Ctrl-C (or SIGTERM) stops it. SITE (default: src) and NOBUILD=1 let the tests serve a copy.
set -e
here=$(cd "$(dirname "$0")" && pwd)
PORT=${PORT:-80}
SITE=${SITE:-$here/src}
FCGI_PORT=${FCGI_PORT:-$((PORT + 9000))}
[ -n "$NOBUILD" ] || dotnet build "$here/src/PrideRix.Net.csproj" -nologo -v q
[ -f "$SITE/App_Data/PrideRix.db" ] || sqlite3 "$SITE/App_Data/PrideRix.db" < "$SITE/App_Data/schema.sql"
run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
user root;
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
	access_log off;
	client_body_temp_path $run/body;
	fastcgi_temp_path $run/fastcgi;
	proxy_temp_path $run/proxy;
	uwsgi_temp_path $run/uwsgi;
	scgi_temp_path $run/scgi;
	client_max_body_size 20m;
	server {
		listen 127.0.0.1:$PORT;
		root $SITE;
		location / {
			fastcgi_pass 127.0.0.1:$FCGI_PORT;
			fastcgi_read_timeout 600;
			include /etc/nginx/fastcgi_params;
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_param PATH_INFO "";
		}
	}
}
CONF
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$SITE"/ /socket=tcp:127.0.0.1:$FCGI_PORT > "$run/fastcgi.log" 2>&1 &
fcgi=$!
nginx -c "$run/nginx.conf" -p "$run" &
web=$!
(while sleep 3600; do curl -s "http://127.0.0.1:$PORT/manageNews/Setup/JF_Task.aspx" > /dev/null; done) &
task=$!
trap 'kill $task $web $fcgi 2> /dev/null; wait; rm -rf "$run"' EXIT INT TERM
echo "PrideRix.Net: http://localhost:$PORT/manageNews/Login/JF_Login.aspx (admin / admin)"
wait
