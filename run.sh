#!/usr/bin/env bash
# ./run.sh start : builds the stand-in, starts MariaDB, fastcgi-mono-server4 and nginx, serves until Ctrl-C.
# ./run.sh test  : the same start, then the tests; exits with the tests' result.
set -e
cd "$(dirname "$0")"
ROOT=$PWD RUN=$PWD/.run
DB="mariadb --no-defaults -S $RUN/db.sock -uroot"
PAGE=http://127.0.0.1:8080/Members/MemberDetail.aspx

stop() { kill $PIDS 2>/dev/null; wait 2>/dev/null || true; }

dotnet build stubs/POSMySQL -c Release -v q -nologo
mkdir -p $RUN
[ -d $RUN/db ] || mariadb-install-db --no-defaults --datadir=$RUN/db --user=root >/dev/null
mariadbd --no-defaults --datadir=$RUN/db --socket=$RUN/db.sock --bind-address=127.0.0.1 --port=3307 \
  --lower-case-table-names=1 --character-set-server=utf8mb4 --user=root --log-error=$RUN/db.log & PIDS=$!
trap stop EXIT
trap exit INT TERM
until $DB -e "select 1" >/dev/null 2>&1; do kill -0 $PIDS; sleep 1; done
$DB -e "create database if not exists pos; create user if not exists pos@'127.0.0.1' identified by 'pos';
  grant all on pos.* to pos@'127.0.0.1';"
$DB pos < src/App_Data/schema.sql
fastcgi-mono-server4 /applications=/:$ROOT/src/ /socket=tcp:127.0.0.1:9000 >$RUN/fastcgi.log 2>&1 & PIDS="$PIDS $!"
nginx -p $RUN -c $ROOT/nginx.conf -g "daemon off;" & PIDS="$PIDS $!"
while [[ $(curl -s -o /dev/null -w "%{http_code}" $PAGE) =~ 000|502 ]]; do sleep 1; done
if [ "$1" = test ]; then
  dotnet test tests
else
  echo "Serving $PAGE (Ctrl-C stops)"
  wait
fi
