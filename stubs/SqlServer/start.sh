# Starts the SQL Server stand-in (tds_server.py) over PostgreSQL for the tests; sourced by tests/run.sh.
# PostgreSQL 15 is started if it is not running; database and role "galmelix" get a fresh GalmeLix schema
# (GalmeLix/sql/schema.sql). The connection strings go where DBConnection reads them: Mono keeps
# HKLM\Software\Zenvoria\Connection Strings in files under MONO_REGISTRY_PATH.
sqlserver_port=1433
pg_isready -q -h 127.0.0.1 || pg_ctlcluster 15 main start
PGOPTIONS="-c client_min_messages=warning" runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 <<'SQL'
SELECT 'CREATE ROLE galmelix LOGIN PASSWORD ''galmelix''' WHERE NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'galmelix') \gexec
DROP DATABASE IF EXISTS galmelix WITH (FORCE);
CREATE DATABASE galmelix OWNER galmelix;
SQL
PGPASSWORD=galmelix psql -q -h 127.0.0.1 -U galmelix -d galmelix -v ON_ERROR_STOP=1 -f GalmeLix/sql/schema.sql

/usr/bin/python3 stubs/SqlServer/tds_server.py "$sqlserver_port" >"$RUN_DIR/sqlserver.log" 2>&1 &
echo $! > "$RUN_DIR/sqlserver.pid"
for i in $(seq 50); do
	(exec 3<>"/dev/tcp/127.0.0.1/$sqlserver_port") 2>/dev/null && break
	sleep 0.1
done

export MONO_REGISTRY_PATH="$RUN_DIR/registry"
mkdir -p "$MONO_REGISTRY_PATH/LocalMachine/software/zenvoria/connection strings"
{
	echo "<values>"
	for t in Production Testing Development; do
		echo "<value name=\"$t\" type=\"string\">Data Source=127.0.0.1,$sqlserver_port;Initial Catalog=galmelix;User ID=galmelix;Password=galmelix;Encrypt=false;Application Name=GalmeLix $t</value>"
	done
	echo "</values>"
} > "$MONO_REGISTRY_PATH/LocalMachine/software/zenvoria/connection strings/values.xml"
