#!/usr/bin/env bash
# Stand-in database loader: this project's replacement for the real database server, written
# for its tests and for starting the screen by hand (PostgreSQL; see esquema.sql, datos.sql).
# Run as root. Starts the cluster if it is down, creates role and database "dalrazo" if
# missing, then loads esquema.sql and datos.sql as dalrazo over TCP 127.0.0.1.
# Safe to run again; quiet on success; non-zero exit on any error.
set -euo pipefail

dir="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
cd /   # so psql run as postgres does not complain about an unreadable working directory

# Cluster: the installed "main" cluster (highest version), 15 if none can be found.
version="$(pg_lsclusters -h 2>/dev/null | awk '$2 == "main" { print $1 }' | sort -V | tail -n 1)"
version="${version:-15}"
port="$(pg_lsclusters -h 2>/dev/null | awk -v v="$version" '$1 == v && $2 == "main" { print $3 }')"
port="${port:-5432}"

estado="$(pg_lsclusters -h 2>/dev/null | awk -v v="$version" '$1 == v && $2 == "main" { print $4 }')"
if [ "$estado" != "online" ]; then
    if ! salida="$(pg_ctlcluster "$version" main start 2>&1)"; then
        echo "$salida" >&2
        echo "cargar.sh: no se pudo arrancar el cluster $version main" >&2
        exit 1
    fi
fi

for _ in $(seq 1 60); do
    pg_isready -q -h 127.0.0.1 -p "$port" && break
    sleep 0.5
done
if ! pg_isready -q -h 127.0.0.1 -p "$port"; then
    echo "cargar.sh: PostgreSQL no responde en 127.0.0.1:$port" >&2
    exit 1
fi

admin() {
    runuser -u postgres -- psql -X -q -p "$port" -d postgres -v ON_ERROR_STOP=1 "$@"
}

if [ "$(admin -tAc "SELECT 1 FROM pg_roles WHERE rolname = 'dalrazo'")" != "1" ]; then
    admin -c "CREATE ROLE dalrazo LOGIN PASSWORD 'dalrazo'"
fi
if [ "$(admin -tAc "SELECT 1 FROM pg_database WHERE datname = 'dalrazo'")" != "1" ]; then
    admin -c "CREATE DATABASE dalrazo OWNER dalrazo ENCODING 'UTF8' TEMPLATE template0"
fi

export PGPASSWORD=dalrazo PGCLIENTENCODING=UTF8 PGOPTIONS="-c client_min_messages=warning"
for f in esquema.sql datos.sql; do
    psql -X -h 127.0.0.1 -p "$port" -U dalrazo -d dalrazo -v ON_ERROR_STOP=1 -1 -q -f "$dir/$f" >/dev/null
done
