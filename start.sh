#!/usr/bin/env bash
# Builds, starts the backend stand-in with a fresh certificate, then the app on the device stand-in (commands on standard input).
set -euo pipefail
cd "$(dirname "$0")"
for project in stubs/Backend/Backend.csproj stubs/AndroidHost/AndroidHost.csproj; do
  out=$(dotnet build "$project" -nologo -v q) || { echo "$out" >&2; exit 1; }
done
backend_dll=$(dotnet msbuild stubs/Backend/Backend.csproj -getProperty:TargetPath)
host_dll=$(dotnet msbuild stubs/AndroidHost/AndroidHost.csproj -getProperty:TargetPath)

work=$(mktemp -d)
dotnet "$backend_dll" --urls https://127.0.0.1:0 --cert "$work/backend.pem" > "$work/backend.log" &
backend=$!
trap 'kill $backend 2>/dev/null; wait $backend 2>/dev/null; rm -rf "$work"' EXIT
until [ -s "$work/backend.log" ]; do
  kill -0 $backend 2>/dev/null || { echo "the backend stand-in did not start" >&2; exit 1; }
  sleep 0.2
done
url=$(head -n 1 "$work/backend.log")
echo "backend stand-in: $url (requests it received: $work/backend.log)" >&2

# A fresh phone each start (its data folder), as the backend starts fresh.
SSL_CERT_FILE="$work/backend.pem" BRIREDOR_DISCOVERY_URL="$url" BRIREDOR_LINKEDIN_URL="$url" XDG_DATA_HOME="$work/device" dotnet "$host_dll"
