#!/usr/bin/env bash
# ./build.sh test            installs what is missing, builds, starts the service stand-in and runs the tests
# ./build.sh start [FILE...] installs what is missing, builds, starts the service stand-in and the program
set -euo pipefail
cd "$(dirname "$0")"
command=${1:-}
[ $# -gt 0 ] && shift

sudo=""
[ "$(id -u)" = 0 ] || sudo=sudo
missing=""
for package in mono-devel libmono-system-windows-forms4.0-cil ca-certificates-mono xvfb xauth openssl; do
    dpkg -s "$package" > /dev/null 2>&1 || missing="$missing $package"
done
if [ -n "$missing" ]; then
    $sudo apt-get update -q
    DEBIAN_FRONTEND=noninteractive $sudo apt-get install -y -q $missing
fi

dotnet build src/ImageUploader.csproj -c Release -nologo -v q
$sudo bash stubs/setup.sh

case "$command" in
    test)
        xvfb-run -a dotnet test tests/ImageUploader.Tests -c Release -nologo
        ;;
    start)
        program=src/bin/Release/net48/ImageUploader.exe
        if [ -n "${DISPLAY:-}" ]; then
            exec mono "$program" "$@"
        fi
        exec xvfb-run -a mono "$program" "$@"
        ;;
    *)
        echo "usage: ./build.sh test | ./build.sh start [FILE...]" >&2
        exit 2
        ;;
esac
