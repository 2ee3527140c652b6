#!/usr/bin/env bash
# The start: builds when needed, starts the BookSites stand-in (stubs/BookSites) on a free loopback
# port, runs example/BookSearch under Mono with http_proxy pointing at it, then stops the stand-in.
# Usage: ./run.sh sites | search SITE QUERY [KEY [SECRET]] | check ISBN | isbn TEXT | book TITLE ISBN [AUTHOR...]
set -euo pipefail
cd "$(dirname "$0")"
exe=example/BookSearch/bin/Debug/BookSearch.exe
sites=stubs/BookSites/bin/Debug/BookSites.exe
if [ ! -f "$exe" ] || [ ! -f "$sites" ] || [ -n "$(find 0* stubs example Directory.Build.props \( -name '*.cs' -o -name '*.csproj' -o -name '*.resx' -o -name '*.xml' -o -name '*.props' \) -newer "$exe" -not -path '*/obj/*' -not -path '*/bin/*' | head -1)" ]; then
    for project in example/BookSearch/BookSearch.csproj stubs/BookSites/BookSites.csproj; do
        dotnet build "$project" -nologo -v q > /tmp/run-build.log 2>&1 || { cat /tmp/run-build.log >&2; exit 1; }
    done
    touch "$exe"
fi
log=$(mktemp)
mono "$sites" 0 > "$log" &
pid=$!
trap 'kill $pid 2>/dev/null; rm -f "$log"' EXIT
for _ in $(seq 100); do grep -q listening "$log" && break; sleep 0.1; done
port=$(sed -n 's/.*127\.0\.0\.1:\([0-9]*\).*/\1/p' "$log")
http_proxy="http://127.0.0.1:$port" mono "$exe" "$@"
