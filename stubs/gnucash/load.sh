#!/bin/bash
# Loads the sample GnuCash book (written by GnuCash itself, see make_book.py) from its dumps.
#   load.sh sqlite FILE   writes the SQLite book to FILE
#   load.sh servers       installs (Debian) and starts MariaDB and PostgreSQL on 127.0.0.1 and loads
#                         the book into database "gnucash", user "gnucash", password "gnucash"
#   load.sh users         only creates that user and an empty database on both (for make_book.py)
set -e
here="$(cd "$(dirname "$0")" && pwd)"
db=gnucash user=gnucash password=gnucash

start_servers() {
  local need=()
  command -v mariadbd >/dev/null || need+=(mariadb-server)
  command -v pg_ctlcluster >/dev/null || need+=(postgresql)
  if [ ${#need[@]} -gt 0 ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
  fi
  mysqladmin ping >/dev/null 2>&1 || service mariadb start >/dev/null
  local version
  version=$(ls /usr/lib/postgresql | sort -n | tail -1)
  [ -n "$(pg_lsclusters -h | awk '$3 == "5432"')" ] || pg_createcluster "$version" main >/dev/null
  pg_ctlcluster "$version" main start 2>/dev/null || true
  for i in $(seq 30); do su postgres -c "pg_isready -q" && break; sleep 1; done
}

create_users() {
  mysql -uroot <<SQL
DROP DATABASE IF EXISTS $db;
CREATE DATABASE $db CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS '$user'@'localhost' IDENTIFIED BY '$password';
CREATE USER IF NOT EXISTS '$user'@'127.0.0.1' IDENTIFIED BY '$password';
GRANT ALL ON $db.* TO '$user'@'localhost';
GRANT ALL ON $db.* TO '$user'@'127.0.0.1';
SQL
  su postgres -c "psql -q" <<SQL
DROP DATABASE IF EXISTS $db;
DO \$\$ BEGIN CREATE ROLE $user LOGIN PASSWORD '$password'; EXCEPTION WHEN duplicate_object THEN NULL; END \$\$;
CREATE DATABASE $db OWNER $user ENCODING 'UTF8' TEMPLATE template0;
SQL
}

case "$1" in
  sqlite)
    rm -f "$2"
    python3 -c 'import sqlite3,sys; c=sqlite3.connect(sys.argv[2]); c.executescript(open(sys.argv[1]).read()); c.commit()' "$here/sample-sqlite.sql" "$2" ;;
  users)
    start_servers; create_users ;;
  servers)
    start_servers; create_users
    mysql -h 127.0.0.1 -u$user -p$password $db < "$here/sample-mysql.sql"
    PGPASSWORD=$password psql -q -h 127.0.0.1 -U $user $db < "$here/sample-postgres.sql" >/dev/null ;;
  *) echo "usage: load.sh sqlite FILE | servers | users" >&2; exit 2 ;;
esac
