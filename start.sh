#!/usr/bin/env bash
# Starts the program: builds it, starts the MongoDB stand-in on 127.0.0.1:27117 unless it is
# already up (it keeps running, and keeps its data, across restarts of the site), then the site
# under fastcgi-mono-server4 behind nginx. Open http://127.0.0.1:8080/ ; Ctrl-C stops the site.
set -e
cd "$(dirname "$0")"
dotnet build MiveRex.slnx
mkdir -p .run
if ! (exec 3<>/dev/tcp/127.0.0.1/27117) 2>/dev/null; then
  setsid nohup dotnet stubs/MongoStandIn/bin/Debug/net10.0/MongoStandIn.dll 27117 > .run/mongo.log 2>&1 &
  echo $! > .run/mongo.pid
fi
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$PWD/src/MiveRex" /socket=tcp:127.0.0.1:9123 &
site=$!
trap 'kill $site' EXIT
nginx -p "$PWD/" -c conf/nginx.conf
