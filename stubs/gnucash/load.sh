#!/bin/bash
# Loads the sample GnuCash book (written by GnuCash itself, see make_book.py) from its dump.
#   load.sh sqlite FILE   writes the SQLite book to FILE
set -e
here="$(cd "$(dirname "$0")" && pwd)"
case "$1" in
  sqlite)
    rm -f "$2"
    python3 -c 'import sqlite3,sys; c=sqlite3.connect(sys.argv[2]); c.executescript(open(sys.argv[1]).read()); c.commit()' "$here/sample-sqlite.sql" "$2" ;;
  *) echo "usage: load.sh sqlite FILE" >&2; exit 2 ;;
esac
