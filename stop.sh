#!/usr/bin/env bash
# Stops what ./start.sh started.
cd "$(dirname "$0")"
for name in nginx web smtp tds; do
    if [ -f ".run/$name.pid" ]; then
        kill "$(cat ".run/$name.pid")" 2>/dev/null
        rm -f ".run/$name.pid"
    fi
done
exit 0
