#!/usr/bin/env bash
# Runs the library against MariaDB through the SQL Server stand-in (stubs/SqlServer).
#   bash run.sh test                              build and pass the tests
#   bash run.sh example <identificacion> <nombre> run the example in example/
# It installs MariaDB when missing, starts it (unless it already runs), loads db/, starts the
# stand-in on loopback, sets TERCERO_SQL_SERVIDOR, runs the command and stops what it started.
set -euo pipefail
cd "$(dirname "$0")"
PUERTO="${TERCERO_PUERTO:-14330}"
CLAVE="tercero"

if ! command -v mysqld_safe >/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null || command -v mysqld_safe >/dev/null
fi

MARIA_INICIADA=0
SUSTITUTO_PID=""
terminar() {
    [ -n "$SUSTITUTO_PID" ] && kill "$SUSTITUTO_PID" 2>/dev/null || true
    [ "$MARIA_INICIADA" = 1 ] && mariadb-admin shutdown 2>/dev/null || true
}
trap terminar EXIT

if ! mariadb-admin ping --silent >/dev/null 2>&1; then
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    mysqld_safe >/dev/null 2>&1 &
    MARIA_INICIADA=1
    for _ in $(seq 60); do mariadb-admin ping --silent >/dev/null 2>&1 && break; sleep 1; done
fi

mariadb < db/Contabilidad.sql
mariadb < db/PuntoVenta.sql
mariadb -e "CREATE USER IF NOT EXISTS 'tercero'@'localhost' IDENTIFIED BY '$CLAVE';
            GRANT ALL ON PuntoVenta.* TO 'tercero'@'localhost';
            GRANT ALL ON Contabilidad.* TO 'tercero'@'localhost';"

dotnet build stubs/SqlServer -c Release -o stubs/SqlServer/bin/publish -v q -nologo >/dev/null
export TERCERO_MARIADB="Server=/run/mysqld/mysqld.sock;Protocol=Unix;User ID=tercero;Password=$CLAVE"
dotnet stubs/SqlServer/bin/publish/SqlServer.dll "$PUERTO" "$TERCERO_MARIADB" &
SUSTITUTO_PID=$!
for _ in $(seq 30); do (echo >"/dev/tcp/127.0.0.1/$PUERTO") 2>/dev/null && break; sleep 1; done

export TERCERO_SQL_SERVIDOR="Data Source=127.0.0.1,$PUERTO;User ID=tercero;Password=$CLAVE"

case "${1:-test}" in
    test) dotnet test tests ;;
    example) shift; dotnet run --project example -- "$@" ;;
    *) echo "uso: bash run.sh test | bash run.sh example <identificacion> <nombre>" >&2; exit 2 ;;
esac
