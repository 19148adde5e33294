#!/usr/bin/env bash
# Builds the site and serves src/ at http://127.0.0.1:8080/ (nginx + fastcgi-mono-server4); Ctrl-C stops both.
set -e
cd "$(dirname "$0")"
dotnet build stubs/SignIn/SignIn.csproj
mkdir -p .run
fastcgi-mono-server4 --applications=/:"$PWD/src" --socket=tcp:127.0.0.1:9000 --printlog &
mono_pid=$!
nginx -p "$PWD/" -c conf/nginx.conf &
nginx_pid=$!
trap 'kill $nginx_pid $mono_pid 2>/dev/null' INT TERM EXIT
echo "Serving http://127.0.0.1:8080/ (sign in at http://127.0.0.1:8080/Login.aspx); Ctrl-C stops."
wait
