#!/bin/bash
# Serves one web folder through fastcgi-mono-server4 behind nginx, both on 127.0.0.1, until
# stopped. Run from the repository root, after the build:
#   ./serve-web.sh MockingBird.Simulator.Interceptors.Classic/web 8080
set -e
web=$(realpath "$1")
port=$2
fastcgiPort=$((port + 1000))
run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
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
  server {
    listen 127.0.0.1:$port;
    root $web;
    index Default.aspx;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_index Default.aspx;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$fastcgiPort;
    }
  }
}
CONF
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$web" /socket=tcp:127.0.0.1:$fastcgiPort &
fastcgiPid=$!
trap 'kill $fastcgiPid; rm -rf "$run"' EXIT
nginx -c "$run/nginx.conf"
