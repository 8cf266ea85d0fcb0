# Stand-in for Microsoft SQL Server, the database GalmeLix's SqlClient calls talk to.
# A TDS listener on 127.0.0.1 (port 1433, or the first argument) that hands each statement to PostgreSQL
# through psycopg2, with only the translation GalmeLix's statements need. Logins are PostgreSQL logins:
# the LOGIN7 user, password and database open a PostgreSQL session, which then is the TDS session.
# Run it with Debian's /usr/bin/python3 (it has python3-psycopg2).
import datetime
import re
import socketserver
import struct
import sys

import psycopg2
from psycopg2 import sql as pgsql

PG_HOST = '127.0.0.1'
COLLATION = b'\x09\x04\xd0\x00\x34'  # Latin1_General_CI_AS
DONE, DONEPROC, DONEINPROC = 0xFD, 0xFE, 0xFF
DONE_MORE, DONE_ERROR, DONE_COUNT = 0x01, 0x02, 0x10


def bvarchar(s):
	return struct.pack('<B', len(s)) + s.encode('utf-16le')


def usvarchar(s):
	return struct.pack('<H', len(s)) + s.encode('utf-16le')


def done(token, status, count=None):
	if count is not None and count >= 0:
		status |= DONE_COUNT
	return struct.pack('<BHHQ', token, status, 0, max(count or 0, 0))


def error(number, message):
	body = struct.pack('<iBB', number, 1, 16) + usvarchar(message) + bvarchar('GalmeLix') + bvarchar('') + struct.pack('<i', 1)
	return struct.pack('<BH', 0xAA, len(body)) + body


def failure(e, token):
	"""The ERROR token and closing DONE for a statement PostgreSQL refused or a parameter not passed."""
	if isinstance(e, KeyError):
		return error(137, 'Must declare the scalar variable "@%s".' % e.args[0]) + done(token, DONE_ERROR)
	if isinstance(e, psycopg2.Error):
		return error(50000, e.diag.message_primary or str(e).strip()) + done(token, DONE_ERROR)
	return error(50000, str(e)) + done(token, DONE_ERROR)


#region Types: PostgreSQL values -> TDS TYPE_INFO and values

def type_info(oid):
	if oid in (20, 21, 23):
		return b'\x26' + bytes([{20: 8, 21: 2, 23: 4}[oid]])
	if oid in (1082, 1114, 1184):
		return b'\x6f\x08'
	return b'\xe7\xff\xff' + COLLATION  # nvarchar(max)


def value(oid, v):
	if oid in (20, 21, 23):
		n = {20: 8, 21: 2, 23: 4}[oid]
		return b'\x00' if v is None else bytes([n]) + v.to_bytes(n, 'little', signed=True)
	if oid in (1082, 1114, 1184):
		if v is None:
			return b'\x00'
		if not isinstance(v, datetime.datetime):
			v = datetime.datetime(v.year, v.month, v.day)
		v = v.replace(tzinfo=None)
		midnight = v.replace(hour=0, minute=0, second=0, microsecond=0)
		ticks = round((v - midnight).total_seconds() * 300)
		return b'\x08' + struct.pack('<iI', (midnight - datetime.datetime(1900, 1, 1)).days, ticks)
	if v is None:
		return b'\xff' * 8
	data = str(v).encode('utf-16le')
	return struct.pack('<Q', len(data)) + (struct.pack('<I', len(data)) + data if data else b'') + b'\x00\x00\x00\x00'


def result_set(cur):
	cols = cur.description
	out = struct.pack('<BH', 0x81, len(cols))
	for c in cols:
		out += struct.pack('<IH', 0, 1) + type_info(c.type_code) + bvarchar(c.name if c.name != '?column?' else '')
	for row in cur.fetchall():
		out += b'\xd1' + b''.join(value(c.type_code, v) for c, v in zip(cols, row))
	return out

#endregion

#region Reading requests

class Reader:
	def __init__(self, data, pos=0):
		self.data, self.pos = data, pos

	def take(self, n):
		self.pos += n
		return self.data[self.pos - n:self.pos]

	def unpack(self, fmt):
		return struct.unpack('<' + fmt, self.take(struct.calcsize('<' + fmt)))[0]

	def param(self):
		"""One RPC parameter: name, output flag, value."""
		name = self.take(self.unpack('B') * 2).decode('utf-16le')
		output = self.unpack('B') & 1
		t = self.unpack('B')
		if t == 0x26:  # INTN
			self.take(1)
			n = self.unpack('B')
			raw = self.take(n)
			if n == 0:
				return name, output, None
			return name, output, int.from_bytes(raw, 'little', signed=True)
		if t in (0xE7, 0xEF, 0xA7, 0xAF):  # nvarchar, nchar, varchar, char
			maxlen = self.unpack('H')
			self.take(5)
			if maxlen == 0xFFFF:  # PLP
				total = self.unpack('Q')
				raw = None if total == 0xFFFFFFFFFFFFFFFF else b''
				while raw is not None:
					n = self.unpack('I')
					if n == 0:
						break
					raw += self.take(n)
			else:
				n = self.unpack('H')
				raw = None if n == 0xFFFF else self.take(n)
		elif t in (0x63, 0x23):  # ntext, text
			self.take(4 + 5)
			n = self.unpack('I')
			raw = None if n == 0xFFFFFFFF else self.take(n)
		else:
			raise ValueError('parameter type 0x%02x is not handled' % t)
		if raw is None:
			return name, output, None
		return name, output, raw.decode('utf-16le' if t in (0xE7, 0xEF, 0x63) else 'cp1252')

#endregion

#region Translating T-SQL

def translate(text):
	"""The T-SQL GalmeLix sends, as PostgreSQL with %(name)s placeholders (names lower-cased)."""
	s = text.replace('%', '%%')
	s = re.sub(r'(?<![@\w])@(\w+)', lambda m: '%%(%s)s' % m.group(1).lower(), s)
	s = re.sub(r'(?i)@@IDENTITY', 'lastval()', s)
	s = re.sub(r'(?i)^(\s*)insert\s+(?!into\b)', r'\1INSERT INTO ', s)
	s = re.sub(r'(?i)\bdesc\b', 'DESC NULLS LAST', s)  # SQL Server sorts NULL lowest
	top = re.match(r'(?is)(\s*select\s+)top\s+(\d+)\s+(.*?)[\s;]*$', s)
	if top:
		s = '%s%s LIMIT %s' % (top.group(1), top.group(3), top.group(2))
	return s


def run_statement(cur, text, params):
	"""Runs one T-SQL statement; returns (result set bytes or None, row count or None)."""
	cond = re.match(r'(?is)\s*if\s+(.*?)\s*begin\s+(.*?)\s*end\s*$', text)
	if cond:
		cur.execute('SELECT ' + translate(cond.group(1)), params)
		if not cur.fetchone()[0]:
			return None, None
		text = cond.group(2)
	cur.execute(translate(text), params)
	if cur.description is not None:
		return result_set(cur), cur.rowcount
	return None, cur.rowcount

#endregion


class Session(socketserver.BaseRequestHandler):
	def read_message(self):
		kind, payload = None, b''
		while True:
			header = self.recv_exact(8)
			if header is None:
				return None, None
			kind = header[0]
			payload += self.recv_exact(struct.unpack('>H', header[2:4])[0] - 8)
			if header[1] & 1:
				return kind, payload

	def recv_exact(self, n):
		data = b''
		while len(data) < n:
			chunk = self.request.recv(n - len(data))
			if not chunk:
				return None
			data += chunk
		return data

	def send(self, data, kind=0x04):
		size = self.packet - 8
		chunks = [data[i:i + size] for i in range(0, len(data), size)] or [b'']
		for i, chunk in enumerate(chunks):
			last = 1 if i == len(chunks) - 1 else 0
			self.request.sendall(struct.pack('>BBHHBB', kind, last, len(chunk) + 8, 0, (i + 1) % 256, 0) + chunk)

	def handle(self):
		self.pg, self.packet = None, 4096
		try:
			while True:
				kind, payload = self.read_message()
				if kind is None:
					break
				if kind == 0x12:
					self.send(self.prelogin())
				elif kind == 0x10:
					if not self.login(payload):
						break
				elif kind == 0x01:
					self.send(self.batch(payload))
				elif kind == 0x03:
					self.send(self.rpc(payload))
				elif kind == 0x06:
					self.send(done(DONE, 0x20))
		finally:
			if self.pg is not None:
				self.pg.close()

	def prelogin(self):
		options = [(0, b'\x0f\x00\x07\xd0\x00\x00'), (1, b'\x02'), (2, b'\x00'), (3, b''), (4, b'\x00')]
		offset = len(options) * 5 + 1
		head, data = b'', b''
		for token, value in options:
			head += struct.pack('>BHH', token, offset + len(data), len(value))
			data += value
		return head + b'\xff' + data

	def login(self, payload):
		def field(at, password=False):
			offset, length = struct.unpack('<HH', payload[at:at + 4])
			raw = payload[offset:offset + length * 2]
			if password:
				raw = bytes((((b ^ 0xA5) & 0x0F) << 4) | ((b ^ 0xA5) >> 4) for b in raw)
			return raw.decode('utf-16le')
		packet_size = str(struct.unpack('<I', payload[8:12])[0])
		database = field(68)
		try:
			self.pg = psycopg2.connect(host=PG_HOST, dbname=database, user=field(40), password=field(44, True))
			self.pg.autocommit = True
		except psycopg2.Error as e:
			self.send(error(18456, 'Login failed: ' + str(e).strip()) + done(DONE, DONE_ERROR))
			return False
		env = lambda kind, new, old: struct.pack('<BHB', 0xE3, len(new) + len(old) + 1, kind) + new + old
		ack = b'\x01\x74\x00\x00\x04' + bvarchar('Microsoft SQL Server') + b'\x0f\x00\x07\xd0'
		self.send(env(1, bvarchar(database), bvarchar('master'))
			+ env(7, b'\x05' + COLLATION, b'\x00')
			+ env(4, bvarchar(packet_size), bvarchar('4096'))
			+ struct.pack('<BH', 0xAD, len(ack)) + ack
			+ done(DONE, 0))
		self.packet = int(packet_size)
		return True

	def batch(self, payload):
		text = payload[struct.unpack('<I', payload[:4])[0]:].decode('utf-16le')
		try:
			with self.pg.cursor() as cur:
				rows, count = run_statement(cur, text, {})
			return (rows or b'') + done(DONE, 0, count)
		except (psycopg2.Error, KeyError) as e:
			return failure(e, DONE)

	def rpc(self, payload):
		r = Reader(payload, struct.unpack('<I', payload[:4])[0])
		n = r.unpack('H')
		proc = {10: 'sp_executesql'}.get(r.unpack('H'), '?') if n == 0xFFFF else r.take(n * 2).decode('utf-16le')
		r.take(2)
		try:
			params = []
			while r.pos < len(payload):
				params.append(r.param())
			with self.pg.cursor() as cur:
				if proc == 'sp_executesql':
					values = {name.lstrip('@').lower(): v for name, _, v in params[2:]}
					rows, count = run_statement(cur, params[0][2], values)
					return (rows or b'') + done(DONEINPROC, DONE_MORE, count) + struct.pack('<Bi', 0x79, 0) + done(DONEPROC, 0)
				return self.call(cur, proc, params)
		except (psycopg2.Error, KeyError, ValueError) as e:
			return failure(e, DONEPROC)

	def call(self, cur, proc, params):
		"""A stored procedure: a PostgreSQL procedure (CALL, OUT parameters come back as output parameters)
		or a set-returning function (its rows are the result set), arguments passed by name."""
		cur.execute('SELECT prokind FROM pg_proc WHERE proname = %s', (proc.lower(),))
		kind = cur.fetchone()
		if kind is None:
			return error(2812, "Could not find stored procedure '%s'." % proc) + done(DONEPROC, DONE_ERROR)
		names = [name.lstrip('@').lower() for name, _, _ in params]
		args = pgsql.SQL(', ').join(pgsql.SQL('{} => %s').format(pgsql.Identifier(n)) for n in names)
		form = 'CALL {}({})' if kind[0] == 'p' else 'SELECT * FROM {}({})'
		cur.execute(pgsql.SQL(form).format(pgsql.Identifier(proc.lower()), args), [v for _, _, v in params])
		out = b''
		if kind[0] != 'p':
			out += result_set(cur) + done(DONEINPROC, DONE_MORE, cur.rowcount)
		out += struct.pack('<Bi', 0x79, 0)
		if kind[0] == 'p' and cur.description is not None:
			row = dict(zip([c.name for c in cur.description], zip(cur.description, cur.fetchone())))
			for ordinal, (name, output, _) in enumerate(params):
				if output and name.lstrip('@').lower() in row:
					col, v = row[name.lstrip('@').lower()]
					out += struct.pack('<BH', 0xAC, ordinal) + bvarchar(name) + struct.pack('<BIH', 1, 0, 0) + type_info(col.type_code) + value(col.type_code, v)
		return out + done(DONEPROC, 0)


class Server(socketserver.ThreadingTCPServer):
	daemon_threads = True
	allow_reuse_address = True


if __name__ == '__main__':
	Server(('127.0.0.1', int(sys.argv[1]) if len(sys.argv) > 1 else 1433), Session).serve_forever()
