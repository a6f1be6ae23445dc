// SQL Server stand-in: the T-SQL functions, casts, operators and catalog views it defines in PostgreSQL.
static class Compat
{
    public const string Sql = """
CREATE EXTENSION IF NOT EXISTS citext;
CREATE EXTENSION IF NOT EXISTS pgcrypto;
CREATE SEQUENCE IF NOT EXISTS tsql_rowversion;
CREATE TABLE IF NOT EXISTS tsql_names(tbl text NOT NULL, col text NOT NULL, spelling text NOT NULL, decl text, PRIMARY KEY(tbl, col));
CREATE TABLE IF NOT EXISTS tsql_procs(id serial, name citext PRIMARY KEY, kind text NOT NULL DEFAULT 'P', parent citext, definition text NOT NULL, created timestamp DEFAULT localtimestamp);
UPDATE pg_cast SET castcontext = 'i' WHERE castsource = 'int4'::regtype AND casttarget = 'bool'::regtype AND castcontext <> 'i';
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_cast WHERE castsource = 'text'::regtype AND casttarget = 'timestamp'::regtype) THEN
    CREATE CAST (text AS timestamp) WITH INOUT AS IMPLICIT; END IF;
  IF NOT EXISTS (SELECT 1 FROM pg_cast WHERE castsource = 'citext'::regtype AND casttarget = 'timestamp'::regtype) THEN
    CREATE CAST (citext AS timestamp) WITH INOUT AS IMPLICIT; END IF;
END $$;
-- '' stored into an int column is 0, as SQL Server converts it (the rewriter types an empty INSERT value as citext).
CREATE OR REPLACE FUNCTION tsql_int(citext) RETURNS integer LANGUAGE sql IMMUTABLE STRICT AS 'SELECT coalesce(nullif(trim($1), ''''), ''0'')::integer';
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_cast WHERE castsource = 'citext'::regtype AND casttarget = 'integer'::regtype) THEN
    CREATE CAST (citext AS integer) WITH FUNCTION tsql_int(citext) AS ASSIGNMENT; END IF;
END $$;
-- Character columns (citext) compare as SQL Server's collation does: without regard to case, nor to trailing spaces, as it
-- pads the shorter string. Its operators, index order and hash go through these.
DO $$ DECLARE f text; BEGIN
  FOREACH f IN ARRAY ARRAY['eq', 'ne', 'lt', 'le', 'gt', 'ge', 'cmp'] LOOP
    EXECUTE format('CREATE OR REPLACE FUNCTION tsql_ci_%1$s(citext, citext) RETURNS %2$s LANGUAGE plpgsql IMMUTABLE STRICT AS ''BEGIN RETURN citext_%1$s(rtrim($1)::citext, rtrim($2)::citext); END''',
      f, CASE f WHEN 'cmp' THEN 'integer' ELSE 'boolean' END);
  END LOOP;
END $$;
CREATE OR REPLACE FUNCTION tsql_ci_hash(citext) RETURNS integer LANGUAGE plpgsql IMMUTABLE STRICT AS 'BEGIN RETURN citext_hash(rtrim($1)::citext); END';
CREATE OR REPLACE FUNCTION tsql_ci_hash_extended(citext, bigint) RETURNS bigint LANGUAGE plpgsql IMMUTABLE STRICT AS 'BEGIN RETURN citext_hash_extended(rtrim($1)::citext, $2); END';
UPDATE pg_operator SET oprcode = ('tsql_ci_' || substr(oprcode::text, 8) || '(citext, citext)')::regprocedure WHERE oprcode::text IN ('citext_eq', 'citext_ne', 'citext_lt', 'citext_le', 'citext_gt', 'citext_ge');
UPDATE pg_amproc SET amproc = ('tsql_ci_' || substr(amproc::text, 8))::regproc WHERE amproc::text IN ('citext_cmp', 'citext_hash', 'citext_hash_extended');
-- A character column met with text (a text column of a work table) compares as citext; UPPER and LOWER keep the type.
CREATE OR REPLACE FUNCTION upper(citext) RETURNS citext LANGUAGE sql IMMUTABLE STRICT AS 'SELECT pg_catalog.upper($1)::citext';
CREATE OR REPLACE FUNCTION lower(citext) RETURNS citext LANGUAGE sql IMMUTABLE STRICT AS 'SELECT pg_catalog.lower($1)::citext';
CREATE OR REPLACE FUNCTION tsql_ci_eq(citext, text) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1 = $2::citext';
CREATE OR REPLACE FUNCTION tsql_ci_eq(text, citext) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1::citext = $2';
CREATE OR REPLACE FUNCTION tsql_ci_ne(citext, text) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1 <> $2::citext';
CREATE OR REPLACE FUNCTION tsql_ci_ne(text, citext) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1::citext <> $2';
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '=' AND oprleft = 'citext'::regtype AND oprright = 'text'::regtype) THEN
    CREATE OPERATOR = (LEFTARG = citext, RIGHTARG = text, FUNCTION = tsql_ci_eq);
    CREATE OPERATOR = (LEFTARG = text, RIGHTARG = citext, FUNCTION = tsql_ci_eq);
    CREATE OPERATOR <> (LEFTARG = citext, RIGHTARG = text, FUNCTION = tsql_ci_ne);
    CREATE OPERATOR <> (LEFTARG = text, RIGHTARG = citext, FUNCTION = tsql_ci_ne); END IF;
END $$;
-- A number converted to a whole number is truncated, as SQL Server does (CAST(-2.5 AS int) is -2), where PostgreSQL rounds.
DO $$ DECLARE s text; d text; BEGIN
  FOREACH s IN ARRAY ARRAY['numeric', 'float8', 'float4'] LOOP FOREACH d IN ARRAY ARRAY['int2', 'int4', 'int8'] LOOP
    EXECUTE format('CREATE OR REPLACE FUNCTION tsql_%1$s_%2$s(%1$s) RETURNS %2$s LANGUAGE sql IMMUTABLE STRICT AS ''SELECT pg_catalog.%2$s(trunc($1))''', s, d);
    EXECUTE format('UPDATE pg_cast SET castfunc = ''tsql_%1$s_%2$s(%1$s)''::regprocedure WHERE castsource = %1$L::regtype AND casttarget = %2$L::regtype', s, d);
  END LOOP; END LOOP;
END $$;
-- CONVERT(SMALLINT, bit): PostgreSQL has no boolean -> smallint cast; SQL Server gives 0/1.
CREATE OR REPLACE FUNCTION tsql_bool_int2(boolean) RETURNS smallint LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1::int::smallint';
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_cast WHERE castsource = 'boolean'::regtype AND casttarget = 'smallint'::regtype) THEN
    CREATE CAST (boolean AS smallint) WITH FUNCTION tsql_bool_int2(boolean); END IF;
END $$;

CREATE OR REPLACE FUNCTION tsql_rowversion_bump() RETURNS trigger LANGUAGE plpgsql AS $f$
BEGIN NEW := jsonb_populate_record(NEW, jsonb_build_object(TG_ARGV[0], nextval('tsql_rowversion'))); RETURN NEW; END $f$;

-- A T-SQL trigger's statement-level trigger: the statement's rows go into temp tables (n_i for inserted, n_d for deleted) that a
-- notice names to the stand-in, which then runs the trigger's body on them.
CREATE SEQUENCE IF NOT EXISTS tsql_trigger_seq;
CREATE OR REPLACE FUNCTION tsql_trigger() RETURNS trigger LANGUAGE plpgsql AS $f$
DECLARE n text := 'tsql_tr' || nextval('tsql_trigger_seq');
BEGIN
  EXECUTE format('CREATE TEMP TABLE %s_i AS SELECT * FROM %s', n, CASE TG_OP WHEN 'DELETE' THEN 'tsql_old WITH NO DATA' ELSE 'tsql_new' END);
  EXECUTE format('CREATE TEMP TABLE %s_d AS SELECT * FROM %s', n, CASE TG_OP WHEN 'INSERT' THEN 'tsql_new WITH NO DATA' ELSE 'tsql_old' END);
  RAISE NOTICE 'tsql_trigger|%|%|%', TG_OP, n, TG_ARGV[0];
  RETURN NULL;
END $f$;

CREATE OR REPLACE FUNCTION tsql_concat(text, text) RETURNS text LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1 || $2';
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '+' AND oprleft = 'text'::regtype AND oprright = 'text'::regtype) THEN
    CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = tsql_concat); END IF;
END $$;
DO $$ DECLARE t text; BEGIN
  FOREACH t IN ARRAY ARRAY['integer', 'bigint', 'numeric'] LOOP
    EXECUTE format($q$CREATE OR REPLACE FUNCTION tsql_eq(citext, %1$s) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS
      'SELECT CASE WHEN $1 ~ ''^\s*[-+]?\d+(\.\d+)?\s*$'' THEN trim($1)::numeric = $2 WHEN trim($1) = '''' THEN $2 = 0 ELSE false END';
      CREATE OR REPLACE FUNCTION tsql_eq(%1$s, citext) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS 'SELECT tsql_eq($2, $1)';
      CREATE OR REPLACE FUNCTION tsql_ne(citext, %1$s) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS 'SELECT NOT tsql_eq($1, $2)';
      CREATE OR REPLACE FUNCTION tsql_ne(%1$s, citext) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS 'SELECT NOT tsql_eq($2, $1)'$q$, t);
    IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '=' AND oprleft = 'citext'::regtype AND oprright = t::regtype) THEN
      EXECUTE format('CREATE OPERATOR = (LEFTARG = citext, RIGHTARG = %1$s, FUNCTION = tsql_eq);
        CREATE OPERATOR = (LEFTARG = %1$s, RIGHTARG = citext, FUNCTION = tsql_eq);
        CREATE OPERATOR <> (LEFTARG = citext, RIGHTARG = %1$s, FUNCTION = tsql_ne);
        CREATE OPERATOR <> (LEFTARG = %1$s, RIGHTARG = citext, FUNCTION = tsql_ne)', t);
    END IF;
  END LOOP;
END $$;
-- bit compared with '' (the rewriter types an empty literal in a comparison as citext): '' is 0, as SQL Server converts it.
CREATE OR REPLACE FUNCTION tsql_eq(boolean, citext) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1 = (trim($2) NOT IN ('''', ''0'') AND lower(trim($2)) <> ''false'')';
CREATE OR REPLACE FUNCTION tsql_ne(boolean, citext) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS 'SELECT NOT tsql_eq($1, $2)';
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '=' AND oprleft = 'boolean'::regtype AND oprright = 'citext'::regtype) THEN
    CREATE OPERATOR = (LEFTARG = boolean, RIGHTARG = citext, FUNCTION = tsql_eq);
    CREATE OPERATOR <> (LEFTARG = boolean, RIGHTARG = citext, FUNCTION = tsql_ne); END IF;
END $$;
-- datetime met with '' (ISNULL(d, ''), d <> ''): '' is 1900-01-01, as SQL Server converts it.
CREATE OR REPLACE FUNCTION tsql_date(text) RETURNS timestamp LANGUAGE sql IMMUTABLE STRICT AS 'SELECT CASE WHEN trim($1) = '''' THEN timestamp ''1900-01-01'' ELSE $1::timestamp END';
CREATE OR REPLACE FUNCTION isnull(timestamp, text) RETURNS timestamp LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, tsql_date($2))';
CREATE OR REPLACE FUNCTION tsql_eq(timestamp, citext) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1 = tsql_date($2::text)';
CREATE OR REPLACE FUNCTION tsql_ne(timestamp, citext) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS 'SELECT NOT tsql_eq($1, $2)';
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '=' AND oprleft = 'timestamp'::regtype AND oprright = 'citext'::regtype) THEN
    CREATE OPERATOR = (LEFTARG = timestamp, RIGHTARG = citext, FUNCTION = tsql_eq);
    CREATE OPERATOR <> (LEFTARG = timestamp, RIGHTARG = citext, FUNCTION = tsql_ne); END IF;
END $$;
-- A text value stored in a bit column ('', '0', 'False' as 0; '1', 'True' as 1), as SQL Server converts it.
CREATE OR REPLACE FUNCTION tsql_tobool(citext) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS 'SELECT trim($1) NOT IN ('''', ''0'') AND lower(trim($1)) <> ''false''';
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_cast WHERE castsource = 'citext'::regtype AND casttarget = 'boolean'::regtype) THEN
    CREATE CAST (citext AS boolean) WITH FUNCTION tsql_tobool(citext) AS ASSIGNMENT; END IF;
END $$;
-- The same from a text column (SELECT 'False' Dialed INTO a work table, then INSERT ... SELECT into a bit column).
CREATE OR REPLACE FUNCTION tsql_texttobool(text) RETURNS boolean LANGUAGE sql IMMUTABLE STRICT AS 'SELECT tsql_tobool($1::citext)';
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_cast WHERE castsource = 'text'::regtype AND casttarget = 'boolean'::regtype) THEN
    CREATE CAST (text AS boolean) WITH FUNCTION tsql_texttobool(text) AS ASSIGNMENT; END IF;
END $$;
-- text + int adds numbers, as SQL Server converts the text to int ('' + '12' + '' + 0 is 12), not the datetime overload.
CREATE OR REPLACE FUNCTION tsql_addint(text, integer) RETURNS integer LANGUAGE sql IMMUTABLE STRICT AS 'SELECT tsql_int($1::citext) + $2';
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '+' AND oprleft = 'text'::regtype AND oprright = 'integer'::regtype) THEN
    CREATE OPERATOR + (LEFTARG = text, RIGHTARG = integer, FUNCTION = tsql_addint); END IF;
END $$;
CREATE OR REPLACE FUNCTION tsql_adddays(timestamp, float8) RETURNS timestamp LANGUAGE sql IMMUTABLE AS 'SELECT $1 + $2 * interval ''1 day''';
CREATE OR REPLACE FUNCTION tsql_subdays(timestamp, float8) RETURNS timestamp LANGUAGE sql IMMUTABLE AS 'SELECT $1 - $2 * interval ''1 day''';
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '+' AND oprleft = 'timestamp'::regtype AND oprright = 'float8'::regtype) THEN
    CREATE OPERATOR + (LEFTARG = timestamp, RIGHTARG = float8, FUNCTION = tsql_adddays);
    CREATE OPERATOR - (LEFTARG = timestamp, RIGHTARG = float8, FUNCTION = tsql_subdays); END IF;
END $$;

CREATE OR REPLACE FUNCTION getdate() RETURNS timestamp LANGUAGE sql STABLE AS 'SELECT statement_timestamp()::timestamp';
CREATE OR REPLACE FUNCTION getutcdate() RETURNS timestamp LANGUAGE sql STABLE AS $f$SELECT statement_timestamp() AT TIME ZONE 'UTC'$f$;
CREATE OR REPLACE FUNCTION sysdatetime() RETURNS timestamp LANGUAGE sql STABLE AS 'SELECT clock_timestamp()::timestamp';
CREATE OR REPLACE FUNCTION newid() RETURNS uuid LANGUAGE sql VOLATILE AS 'SELECT gen_random_uuid()';
CREATE OR REPLACE FUNCTION db_name() RETURNS text LANGUAGE sql STABLE AS 'SELECT current_database()::text';
CREATE OR REPLACE FUNCTION suser_sname() RETURNS text LANGUAGE sql STABLE AS $f$SELECT 'sa'::text$f$;
CREATE OR REPLACE FUNCTION isnull(anycompatible, anycompatible) RETURNS anycompatible LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2)';
CREATE OR REPLACE FUNCTION isnull(integer, integer) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2)';
-- integer met with '' (ISNULL(n, '')): '' is 0, as SQL Server converts it.
CREATE OR REPLACE FUNCTION isnull(integer, text) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, CASE WHEN trim($2) = '''' THEN 0 ELSE $2::integer END)';
CREATE OR REPLACE FUNCTION isnull(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2 <> 0)';
CREATE OR REPLACE FUNCTION isnull(boolean, text) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2::boolean)';
CREATE OR REPLACE FUNCTION isnull(citext, integer) RETURNS citext LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2::text::citext)';
CREATE OR REPLACE FUNCTION isnull(citext, citext) RETURNS citext LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2)';
-- text (a + of texts) with '' stays text, not the datetime overload's 1900-01-01.
CREATE OR REPLACE FUNCTION isnull(text, text) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2)';
CREATE OR REPLACE FUNCTION len(text) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT length(rtrim($1))';
CREATE OR REPLACE FUNCTION charindex(text, text) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT strpos(lower($2), lower($1))';
CREATE OR REPLACE FUNCTION charindex(text, text, integer) RETURNS integer LANGUAGE sql IMMUTABLE AS
  'SELECT CASE WHEN strpos(lower(substr($2, greatest($3,1))), lower($1)) = 0 THEN 0 ELSE strpos(lower(substr($2, greatest($3,1))), lower($1)) + greatest($3,1) - 1 END';
CREATE OR REPLACE FUNCTION space(integer) RETURNS text LANGUAGE sql IMMUTABLE AS $f$SELECT repeat(' ', $1)$f$;
CREATE OR REPLACE FUNCTION replicate(text, integer) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT repeat($1, $2)';
CREATE OR REPLACE FUNCTION stuff(text, integer, integer, text) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT overlay($1 placing $4 from $2 for $3)';
CREATE OR REPLACE FUNCTION isnumeric(text) RETURNS integer LANGUAGE sql IMMUTABLE AS $f$SELECT CASE WHEN $1 ~ '^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?\s*$' THEN 1 ELSE 0 END$f$;
CREATE OR REPLACE FUNCTION year(timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT extract(year FROM $1)::int';
CREATE OR REPLACE FUNCTION month(timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT extract(month FROM $1)::int';
CREATE OR REPLACE FUNCTION day(timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT extract(day FROM $1)::int';

CREATE OR REPLACE FUNCTION tsql_unit(text) RETURNS text LANGUAGE sql IMMUTABLE AS $f$
SELECT CASE WHEN u IN ('year','yy','yyyy') THEN 'year' WHEN u IN ('quarter','qq','q') THEN 'quarter'
  WHEN u IN ('month','mm','m') THEN 'month' WHEN u IN ('dayofyear','dy','y') THEN 'dayofyear'
  WHEN u IN ('day','dd','d') THEN 'day' WHEN u IN ('week','wk','ww') THEN 'week' WHEN u IN ('weekday','dw','w') THEN 'weekday'
  WHEN u IN ('hour','hh') THEN 'hour' WHEN u IN ('minute','mi','n') THEN 'minute' WHEN u IN ('second','ss','s') THEN 'second'
  WHEN u IN ('millisecond','ms') THEN 'millisecond' ELSE u END FROM lower($1) u$f$;
CREATE OR REPLACE FUNCTION datediff(text, timestamp, timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $f$
SELECT (CASE tsql_unit($1)
  WHEN 'year' THEN date_part('year', $3) - date_part('year', $2)
  WHEN 'quarter' THEN (date_part('year', $3) * 4 + date_part('quarter', $3)) - (date_part('year', $2) * 4 + date_part('quarter', $2))
  WHEN 'month' THEN (date_part('year', $3) * 12 + date_part('month', $3)) - (date_part('year', $2) * 12 + date_part('month', $2))
  WHEN 'week' THEN ((date_trunc('week', $3 + interval '1 day'))::date - (date_trunc('week', $2 + interval '1 day'))::date) / 7
  WHEN 'hour' THEN (extract(epoch FROM date_trunc('hour', $3)) - extract(epoch FROM date_trunc('hour', $2))) / 3600
  WHEN 'minute' THEN (extract(epoch FROM date_trunc('minute', $3)) - extract(epoch FROM date_trunc('minute', $2))) / 60
  WHEN 'second' THEN extract(epoch FROM date_trunc('second', $3)) - extract(epoch FROM date_trunc('second', $2))
  WHEN 'millisecond' THEN floor(extract(epoch FROM $3) * 1000) - floor(extract(epoch FROM $2) * 1000)
  ELSE $3::date - $2::date END)::int$f$;
CREATE OR REPLACE FUNCTION dateadd(text, float8, timestamp) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $f$
SELECT CASE tsql_unit($1)
  WHEN 'year' THEN $3 + make_interval(years => trunc($2)::int) WHEN 'quarter' THEN $3 + make_interval(months => 3 * trunc($2)::int)
  WHEN 'month' THEN $3 + make_interval(months => trunc($2)::int) WHEN 'week' THEN $3 + trunc($2) * interval '7 days'
  WHEN 'hour' THEN $3 + trunc($2) * interval '1 hour' WHEN 'minute' THEN $3 + trunc($2) * interval '1 minute'
  WHEN 'second' THEN $3 + trunc($2) * interval '1 second' WHEN 'millisecond' THEN $3 + trunc($2) * interval '1 millisecond'
  ELSE $3 + trunc($2) * interval '1 day' END$f$;
-- DATEADD on a date gives a date, as SQL Server's does (a recursive calendar CTE keeps its column's type)
CREATE OR REPLACE FUNCTION dateadd(text, float8, date) RETURNS date LANGUAGE sql IMMUTABLE AS $f$SELECT dateadd($1, $2, $3::timestamp)::date$f$;
-- A time-only string ('00:00:00') is that time on 1900-01-01, as SQL Server reads it.
CREATE OR REPLACE FUNCTION dateadd(text, float8, text) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $f$
SELECT dateadd($1, $2, CASE WHEN $3 ~ '^\s*\d{1,2}:\d{2}' THEN ('1900-01-01 ' || $3)::timestamp ELSE $3::timestamp END)$f$;
CREATE OR REPLACE FUNCTION datepart(text, timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $f$
SELECT (CASE tsql_unit($1) WHEN 'dayofyear' THEN extract(doy FROM $2) WHEN 'weekday' THEN extract(dow FROM $2) + 1
  WHEN 'week' THEN extract(week FROM $2) WHEN 'millisecond' THEN extract(milliseconds FROM $2)::int % 1000
  WHEN 'second' THEN floor(extract(second FROM $2)) ELSE date_part(tsql_unit($1), $2) END)::int$f$;
CREATE OR REPLACE FUNCTION datepart(text, text) RETURNS integer LANGUAGE sql IMMUTABLE AS $f$
SELECT datepart($1, CASE WHEN $2 ~ '^\s*\d{1,2}:\d{2}' THEN ('1900-01-01 ' || $2)::timestamp ELSE $2::timestamp END)$f$;
CREATE OR REPLACE FUNCTION datename(text, timestamp) RETURNS text LANGUAGE sql IMMUTABLE AS $f$
SELECT CASE tsql_unit($1) WHEN 'month' THEN to_char($2, 'FMMonth') WHEN 'weekday' THEN to_char($2, 'FMDay') ELSE datepart($1, $2)::text END$f$;

-- FORMAT(date, '.NET pattern') (renamed tsql_format, as pg's own format takes text): the pattern's yyyy/dd/HH/hh/mm/ss as to_char takes them (MM stays the month); a literal T stays literal.
CREATE OR REPLACE FUNCTION tsql_format(timestamp, text) RETURNS text LANGUAGE sql IMMUTABLE AS $f$
SELECT to_char($1, replace(replace(replace(replace(replace(replace(replace($2, 'T', '"T"'), 'yyyy', 'YYYY'), 'dd', 'DD'), 'HH', 'HH24'), 'hh', 'HH12'), 'mm', 'MI'), 'ss', 'SS'))$f$;
CREATE OR REPLACE FUNCTION tsql_fmt(d timestamp, style int) RETURNS text LANGUAGE sql IMMUTABLE AS $f$
SELECT CASE coalesce(style, 0)
  WHEN 1 THEN to_char(d, 'MM/DD/YY') WHEN 101 THEN to_char(d, 'MM/DD/YYYY')
  WHEN 2 THEN to_char(d, 'YY.MM.DD') WHEN 102 THEN to_char(d, 'YYYY.MM.DD')
  WHEN 3 THEN to_char(d, 'DD/MM/YY') WHEN 103 THEN to_char(d, 'DD/MM/YYYY')
  WHEN 4 THEN to_char(d, 'DD.MM.YY') WHEN 104 THEN to_char(d, 'DD.MM.YYYY')
  WHEN 5 THEN to_char(d, 'DD-MM-YY') WHEN 105 THEN to_char(d, 'DD-MM-YYYY')
  WHEN 6 THEN to_char(d, 'DD Mon YY') WHEN 106 THEN to_char(d, 'DD Mon YYYY')
  WHEN 7 THEN to_char(d, 'Mon DD, YY') WHEN 107 THEN to_char(d, 'Mon DD, YYYY')
  WHEN 8 THEN to_char(d, 'HH24:MI:SS') WHEN 108 THEN to_char(d, 'HH24:MI:SS')
  WHEN 10 THEN to_char(d, 'MM-DD-YY') WHEN 110 THEN to_char(d, 'MM-DD-YYYY')
  WHEN 11 THEN to_char(d, 'YY/MM/DD') WHEN 111 THEN to_char(d, 'YYYY/MM/DD')
  WHEN 12 THEN to_char(d, 'YYMMDD') WHEN 112 THEN to_char(d, 'YYYYMMDD')
  WHEN 13 THEN to_char(d, 'DD Mon YYYY HH24:MI:SS:MS') WHEN 113 THEN to_char(d, 'DD Mon YYYY HH24:MI:SS:MS')
  WHEN 14 THEN to_char(d, 'HH24:MI:SS:MS') WHEN 114 THEN to_char(d, 'HH24:MI:SS:MS')
  WHEN 20 THEN to_char(d, 'YYYY-MM-DD HH24:MI:SS') WHEN 120 THEN to_char(d, 'YYYY-MM-DD HH24:MI:SS')
  WHEN 21 THEN to_char(d, 'YYYY-MM-DD HH24:MI:SS.MS') WHEN 121 THEN to_char(d, 'YYYY-MM-DD HH24:MI:SS.MS')
  WHEN 22 THEN to_char(d, 'MM/DD/YY HH12:MI:SS AM') WHEN 23 THEN to_char(d, 'YYYY-MM-DD')
  WHEN 126 THEN to_char(d, 'YYYY-MM-DD"T"HH24:MI:SS.MS') WHEN 127 THEN to_char(d, 'YYYY-MM-DD"T"HH24:MI:SS.MS')
  WHEN 9 THEN to_char(d, 'Mon ') || lpad(to_char(d, 'FMDD'), 2) || to_char(d, ' YYYY ') || lpad(to_char(d, 'FMHH12'), 2) || to_char(d, ':MI:SS:MSAM')
  WHEN 109 THEN to_char(d, 'Mon ') || lpad(to_char(d, 'FMDD'), 2) || to_char(d, ' YYYY ') || lpad(to_char(d, 'FMHH12'), 2) || to_char(d, ':MI:SS:MSAM')
  ELSE to_char(d, 'Mon ') || lpad(to_char(d, 'FMDD'), 2) || to_char(d, ' YYYY ') || lpad(to_char(d, 'FMHH12'), 2) || to_char(d, ':MIAM') END$f$;
CREATE OR REPLACE FUNCTION tsql_str(v anyelement, style int) RETURNS text LANGUAGE plpgsql IMMUTABLE AS $f$
BEGIN
  IF v IS NULL THEN RETURN NULL; END IF;
  IF pg_typeof(v) IN ('timestamp'::regtype, 'timestamptz'::regtype, 'date'::regtype) THEN RETURN tsql_fmt(v::text::timestamp, style); END IF;
  IF pg_typeof(v) = 'boolean'::regtype THEN RETURN CASE WHEN v::text::boolean THEN '1' ELSE '0' END; END IF;
  RETURN v::text;
END $f$;
CREATE OR REPLACE FUNCTION tsql_todate(s text, style int) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $f$
SELECT CASE WHEN nullif(trim(s), '') IS NULL THEN CASE WHEN s IS NULL THEN NULL ELSE '1900-01-01'::timestamp END
  WHEN style IN (3, 103) THEN to_timestamp(s, 'DD/MM/YYYY HH24:MI:SS')::timestamp
  WHEN style IN (4, 104) THEN to_timestamp(s, 'DD.MM.YYYY HH24:MI:SS')::timestamp
  WHEN style IN (5, 105) THEN to_timestamp(s, 'DD-MM-YYYY HH24:MI:SS')::timestamp
  WHEN style IN (1, 101) THEN to_timestamp(s, 'MM/DD/YYYY HH24:MI:SS')::timestamp
  WHEN style IN (10, 110) THEN to_timestamp(s, 'MM-DD-YYYY HH24:MI:SS')::timestamp
  WHEN style IN (12, 112) THEN to_timestamp(s, 'YYYYMMDD')::timestamp
  ELSE s::timestamp END$f$;
-- A string date as SQL Server reads it: a time alone ('00:00:00') is that time on 1900-01-01.
CREATE OR REPLACE FUNCTION dateadd(text, float8, text) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $f$
SELECT dateadd($1, $2, CASE WHEN $3 ~ '^\s*\d{1,2}:\d{2}' THEN ('1900-01-01 ' || $3)::timestamp ELSE tsql_todate($3, NULL::int) END)$f$;
CREATE OR REPLACE FUNCTION tsql_todate(d timestamp, style int) RETURNS timestamp LANGUAGE sql IMMUTABLE AS 'SELECT d';

CREATE OR REPLACE VIEW tsql_objects AS
  SELECT coalesce(n.spelling, c.relname)::citext AS name, c.oid::int AS object_id,
         (CASE c.relkind WHEN 'v' THEN 'V' ELSE 'U' END)::citext AS type, 0 AS parent_object_id, localtimestamp AS create_date
  FROM pg_class c LEFT JOIN tsql_names n ON n.tbl = c.relname COLLATE "default" AND n.col = ''
  WHERE c.relnamespace = 'public'::regnamespace AND c.relkind IN ('r', 'v', 'p') AND c.relname NOT LIKE 'tsql\_%' AND c.relname NOT IN ('sysobjects', 'syscolumns')
  UNION ALL
  SELECT p.name, 1000000000 + p.id, p.kind::citext, coalesce(to_regclass(lower(p.parent))::oid::int, 0), p.created FROM tsql_procs p;
CREATE OR REPLACE VIEW tsql_cols AS
  SELECT c.oid::int AS object_id, coalesce(tn.spelling, c.relname)::citext AS table_name, coalesce(n.spelling, a.attname)::citext AS name,
         a.attnum::int AS column_id, NOT a.attnotnull AS is_nullable, a.attidentity <> '' AS is_identity,
         pg_get_expr(d.adbin, d.adrelid) AS column_default,
         coalesce(lower(split_part(n.decl, '(', 1)), CASE a.atttypid WHEN 'int4'::regtype THEN 'int' WHEN 'int8'::regtype THEN 'bigint'
           WHEN 'int2'::regtype THEN 'smallint' WHEN 'bool'::regtype THEN 'bit' WHEN 'numeric'::regtype THEN 'decimal'
           WHEN 'float8'::regtype THEN 'float' WHEN 'float4'::regtype THEN 'real' WHEN 'timestamp'::regtype THEN 'datetime'
           WHEN 'date'::regtype THEN 'date' WHEN 'time'::regtype THEN 'time' WHEN 'bytea'::regtype THEN 'varbinary'
           WHEN 'uuid'::regtype THEN 'uniqueidentifier' ELSE 'varchar' END)::citext AS type_name,
         CASE WHEN n.decl ILIKE '%(max)%' THEN -1 WHEN n.decl ~ '\(\d+' THEN substring(n.decl FROM '\((\d+)')::int
              WHEN a.attlen > 0 THEN a.attlen::int ELSE -1 END AS max_length,
         CASE WHEN a.atttypid = 'numeric'::regtype AND a.atttypmod > 0 THEN ((a.atttypmod - 4) >> 16) END AS num_precision,
         CASE WHEN a.atttypid = 'numeric'::regtype AND a.atttypmod > 0 THEN ((a.atttypmod - 4) & 65535) END AS num_scale
  FROM pg_class c JOIN pg_attribute a ON a.attrelid = c.oid AND a.attnum > 0 AND NOT a.attisdropped
  LEFT JOIN tsql_names tn ON tn.tbl = c.relname AND tn.col = ''
  LEFT JOIN tsql_names n ON n.tbl = c.relname AND n.col = a.attname
  LEFT JOIN pg_attrdef d ON d.adrelid = c.oid AND d.adnum = a.attnum
  WHERE c.relnamespace = 'public'::regnamespace AND c.relkind IN ('r', 'v', 'p') AND c.relname NOT LIKE 'tsql\_%' AND c.relname NOT IN ('sysobjects', 'syscolumns');
CREATE OR REPLACE VIEW tsql_types AS
  SELECT t.name::citext AS name, t.id AS system_type_id, t.id AS user_type_id FROM (VALUES ('int', 56), ('bigint', 127), ('smallint', 52),
    ('tinyint', 48), ('bit', 104), ('decimal', 106), ('numeric', 108), ('money', 60), ('float', 62), ('real', 59), ('datetime', 61),
    ('smalldatetime', 58), ('datetime2', 42), ('date', 40), ('time', 41), ('varbinary', 165), ('image', 34), ('uniqueidentifier', 36),
    ('varchar', 167), ('nvarchar', 231), ('char', 175), ('nchar', 239), ('text', 35), ('ntext', 99), ('xml', 241)) t(name, id);
CREATE OR REPLACE FUNCTION object_id(text) RETURNS integer LANGUAGE sql STABLE AS $f$
SELECT CASE WHEN $1 LIKE '%#%' THEN to_regclass(lower('tmp_' || regexp_replace($1, '^.*#+', '')))::oid::int
  ELSE (SELECT object_id FROM tsql_objects WHERE name = regexp_replace(regexp_replace($1, '^.*\.', ''), '[\[\]]', '', 'g')::citext LIMIT 1) END$f$;
CREATE OR REPLACE FUNCTION object_id(text, text) RETURNS integer LANGUAGE sql STABLE AS 'SELECT object_id($1)';
CREATE OR REPLACE FUNCTION col_length(text, text) RETURNS integer LANGUAGE sql STABLE AS
  'SELECT max_length FROM tsql_cols WHERE table_name = $1::citext AND name = $2::citext LIMIT 1';

-- The PBX's database, the linked server sanippbx, whose OPENQUERY reads its own call records here, apart from the dialer's CDR.
CREATE SCHEMA IF NOT EXISTS sanippbx;
CREATE TABLE IF NOT EXISTS sanippbx.cdr (calldate timestamp, src citext, uniqueid citext, userfield citext, lastapp citext, disposition citext);

CREATE SCHEMA IF NOT EXISTS sys;
CREATE OR REPLACE VIEW sys.objects AS SELECT name, object_id, type, 1 AS schema_id, parent_object_id, create_date, create_date AS modify_date,
  (CASE type WHEN 'U' THEN 'USER_TABLE' WHEN 'V' THEN 'VIEW' WHEN 'P' THEN 'SQL_STORED_PROCEDURE' WHEN 'TR' THEN 'SQL_TRIGGER' ELSE 'SQL_SCALAR_FUNCTION' END)::citext AS type_desc
  FROM tsql_objects;
CREATE OR REPLACE VIEW sys.tables AS SELECT * FROM sys.objects WHERE type = 'U';
CREATE OR REPLACE VIEW sys.views AS SELECT * FROM sys.objects WHERE type = 'V';
CREATE OR REPLACE VIEW sys.procedures AS SELECT * FROM sys.objects WHERE type = 'P';
CREATE OR REPLACE VIEW sys.triggers AS SELECT name, object_id, parent_object_id AS parent_id, create_date, false AS is_disabled FROM sys.objects WHERE type = 'TR';
CREATE OR REPLACE VIEW sys.types AS SELECT * FROM tsql_types;
CREATE OR REPLACE VIEW sys.columns AS SELECT c.object_id, c.name, c.column_id, t.system_type_id, t.user_type_id, c.max_length,
  coalesce(c.num_precision, 0) AS precision, coalesce(c.num_scale, 0) AS scale, c.is_nullable, c.is_identity
  FROM tsql_cols c JOIN tsql_types t ON t.name = c.type_name;
CREATE OR REPLACE VIEW sys.default_constraints AS SELECT ('DF_' || table_name || '_' || name)::citext AS name, object_id AS parent_object_id,
  column_id AS parent_column_id, column_default AS definition, 'D'::citext AS type FROM tsql_cols WHERE column_default NOT LIKE 'nextval%';
CREATE OR REPLACE VIEW sys.masked_columns AS SELECT c.*, false AS is_masked, NULL::citext AS masking_function FROM sys.columns c;
CREATE OR REPLACE VIEW sys.identity_columns AS SELECT object_id, name, column_id, 1 AS seed_value, 1 AS increment_value FROM tsql_cols WHERE is_identity;
CREATE OR REPLACE VIEW sys.indexes AS
  SELECT i.indrelid::int AS object_id, coalesce(n.spelling, ic.relname)::citext AS name, row_number() OVER (PARTITION BY i.indrelid ORDER BY i.indexrelid)::int AS index_id,
         2 AS type, i.indisunique AS is_unique, i.indisprimary AS is_primary_key
  FROM pg_index i JOIN pg_class ic ON ic.oid = i.indexrelid JOIN pg_class c ON c.oid = i.indrelid
  LEFT JOIN tsql_names n ON n.tbl = ic.relname AND n.col = ''
  WHERE c.relnamespace = 'public'::regnamespace AND c.relname NOT LIKE 'tsql\_%';

CREATE OR REPLACE VIEW sysobjects AS SELECT name, object_id AS id, type AS xtype, type, parent_object_id AS parent_obj, create_date AS crdate, 1 AS uid FROM tsql_objects;
CREATE OR REPLACE VIEW syscolumns AS SELECT c.name, c.object_id AS id, t.system_type_id AS xtype, c.max_length AS length, c.column_id AS colid,
  c.is_nullable::int AS isnullable FROM tsql_cols c JOIN tsql_types t ON t.name = c.type_name;

CREATE SCHEMA IF NOT EXISTS tsql_information_schema;
CREATE OR REPLACE VIEW tsql_information_schema.tables AS SELECT current_database()::citext AS table_catalog, 'dbo'::citext AS table_schema,
  name AS table_name, (CASE type WHEN 'V' THEN 'VIEW' ELSE 'BASE TABLE' END)::citext AS table_type FROM tsql_objects WHERE type IN ('U', 'V');
-- ENCRYPTBYPASSPHRASE(passphrase, text): the text encrypted with a key made from the passphrase, as varbinary.
CREATE OR REPLACE FUNCTION encryptbypassphrase(text, text) RETURNS bytea LANGUAGE sql STRICT AS 'SELECT pgp_sym_encrypt($2, $1)';
CREATE OR REPLACE VIEW tsql_information_schema.columns AS SELECT current_database()::citext AS table_catalog, 'dbo'::citext AS table_schema,
  table_name, name AS column_name, column_id AS ordinal_position, column_default, (CASE WHEN is_nullable THEN 'YES' ELSE 'NO' END)::citext AS is_nullable,
  type_name AS data_type, CASE WHEN type_name IN ('varchar', 'nvarchar', 'char', 'nchar', 'text', 'ntext', 'varbinary') THEN max_length END AS character_maximum_length,
  num_precision AS numeric_precision, num_scale AS numeric_scale FROM tsql_cols;
CREATE OR REPLACE VIEW tsql_information_schema.routines AS SELECT current_database()::citext AS routine_catalog, 'dbo'::citext AS routine_schema,
  name AS routine_name, name AS specific_name, 'PROCEDURE'::citext AS routine_type, definition AS routine_definition, created, created AS last_altered
  FROM tsql_procs WHERE kind = 'P';
CREATE OR REPLACE VIEW tsql_information_schema.views AS SELECT current_database()::citext AS table_catalog, 'dbo'::citext AS table_schema,
  name AS table_name, pg_get_viewdef(object_id::oid) AS view_definition FROM tsql_objects WHERE type = 'V';
CREATE OR REPLACE VIEW tsql_information_schema.table_constraints AS
  SELECT coalesce(n.spelling, k.conname)::citext AS constraint_name, current_database()::citext AS table_catalog, 'dbo'::citext AS table_schema,
         coalesce(tn.spelling, c.relname)::citext AS table_name,
         (CASE k.contype WHEN 'p' THEN 'PRIMARY KEY' WHEN 'u' THEN 'UNIQUE' WHEN 'f' THEN 'FOREIGN KEY' ELSE 'CHECK' END)::citext AS constraint_type
  FROM pg_constraint k JOIN pg_class c ON c.oid = k.conrelid
  LEFT JOIN tsql_names n ON n.tbl = k.conname AND n.col = '' LEFT JOIN tsql_names tn ON tn.tbl = c.relname AND tn.col = ''
  WHERE c.relnamespace = 'public'::regnamespace;
""";
}
