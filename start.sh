#!/usr/bin/env bash
# Starts the stand-in feed on 127.0.0.1 with the readings, then the app on the stand-in phone with
# the feed as its HTTP proxy, and prints the screen; the feed stops when the phone is done.
# Usage: ./start.sh [page, default /MainPage.xaml] [readings file, default stubs/AirFeed/readings.json]
set -euo pipefail
cd "$(dirname "$0")"
port=${AIRFEED_PORT:-8089}
dotnet build stubs/AirFeed -v q -nologo >/dev/null
dotnet build stubs/PhoneHost -v q -nologo >/dev/null
dotnet stubs/AirFeed/bin/Debug/net10.0/AirFeed.dll "${2:-stubs/AirFeed/readings.json}" "$port" &
feed=$!
trap 'kill $feed 2>/dev/null' EXIT
for i in $(seq 50); do
  (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break
  kill -0 $feed 2>/dev/null || exit 1
  sleep 0.2
done
http_proxy=http://127.0.0.1:$port dotnet stubs/PhoneHost/bin/Debug/net10.0/PhoneHost.dll "${1:-/MainPage.xaml}"
