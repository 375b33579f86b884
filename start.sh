#!/usr/bin/env bash
# Starts the app on the stand-in phone and prints its screen.
# Usage: ./start.sh [page, default /MainPage.xaml]
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/PhoneHost -v q -nologo >/dev/null
dotnet stubs/PhoneHost/bin/Debug/net10.0/PhoneHost.dll "${1:-/MainPage.xaml}"
