#!/usr/bin/env bash
# 构建、启动站点、运行测试。用法: ./run.sh build | start | stop | test
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD
WEB=$ROOT/src/DRADAVIA/SimpleBBS/WebUI
VAR=$ROOT/var
SQL_PORT=$(grep -o '127\.0\.0\.1,[0-9]*' "$WEB/Web.config" | cut -d, -f2)
SITE_PORT=${SITE_PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
STUB=$ROOT/stubs/SqlServer/bin/Release/net10.0/SqlServer.dll

build() {
  dotnet build "$ROOT/SimpleBBS.csproj" -nologo -v q
  dotnet build "$ROOT/stubs/SqlServer/SqlServer.csproj" -c Release -nologo -v q
}

wait_port() {
  for _ in $(seq 1 100); do
    (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0
    sleep 0.3
  done
  echo "nothing listens on port $1" >&2; return 1
}

# start DATABASE_FILE: SQL Server 替身、fastcgi-mono-server4、nginx
start() {
  mkdir -p "$VAR/nginx-tmp" "$WEB/App_Data"
  nohup dotnet "$STUB" "$SQL_PORT" "$1" "$ROOT/src/Schema.sql" > "$VAR/sqlserver.log" 2>&1 &
  echo $! > "$VAR/sqlserver.pid"
  wait_port "$SQL_PORT"
  nohup fastcgi-mono-server4 /applications=/:"$WEB" /socket=tcp:127.0.0.1:"$FCGI_PORT" > "$VAR/fastcgi.log" 2>&1 &
  echo $! > "$VAR/fastcgi.pid"
  sed -e "s#@WEB@#$WEB#g" -e "s#@VAR@#$VAR#g" -e "s#@SITE_PORT@#$SITE_PORT#g" -e "s#@FCGI_PORT@#$FCGI_PORT#g" nginx.conf > "$VAR/nginx.conf"
  nginx -c "$VAR/nginx.conf" -e "$VAR/nginx-error.log"
  wait_port "$FCGI_PORT"
  wait_port "$SITE_PORT"
  echo "SimpleBBS: http://127.0.0.1:$SITE_PORT/BBS/WebUI/ArticleTypeList.aspx"
}

stop() {
  [ -f "$VAR/nginx.pid" ] && kill "$(cat "$VAR/nginx.pid")" 2>/dev/null || true
  for p in fastcgi sqlserver; do
    [ -f "$VAR/$p.pid" ] && kill "$(cat "$VAR/$p.pid")" 2>/dev/null || true
    rm -f "$VAR/$p.pid"
  done
}

case "${1:-}" in
  build) build ;;
  start) build; mkdir -p "$VAR"; start "$VAR/SimpleBBS.sqlite" ;;
  stop) stop ;;
  test)
    build
    dotnet build "$ROOT/tests/SimpleBBS.Tests.csproj" -nologo -v q
    mkdir -p "$VAR"; rm -f "$VAR/test.sqlite" "$WEB/App_Data/File.sqlite"
    trap stop EXIT
    start "$VAR/test.sqlite"
    export SITE="http://127.0.0.1:$SITE_PORT"
    mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe "$ROOT/tests/bin/SimpleBBS.Tests.dll" -noshadow -parallel none
    ;;
  *) echo "usage: ./run.sh build | start | stop | test" >&2; exit 2 ;;
esac
