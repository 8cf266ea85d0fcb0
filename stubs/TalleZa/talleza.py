#!/usr/bin/python3
"""Stand-in for the TalleZa server: the LicenseScanner web service (SOAP 1.1, namespace
http://sales.example/webservices/, at /webservices/LicenseScannerService.asmx) and the sign-in page
/signin/signin.aspx that GalmeLix.CreateTallezaCookie posts to (fields from the query string or a posted form).

Usage: talleza.py PORT FOLDER
Answers from data.json beside this file; appends every call it gets to FOLDER/calls.jsonl and every uploaded customer
to FOLDER/customers.jsonl (its id is its line number). Listens on 127.0.0.1 only.
"""
import json, os, secrets, sys, threading
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, parse_qs
from xml.sax.saxutils import escape

NS = 'http://sales.example/webservices/'
SERVICE = '/webservices/LicenseScannerService.asmx'
port, folder = int(sys.argv[1]), sys.argv[2]
data = json.load(open(os.path.join(os.path.dirname(os.path.abspath(__file__)), 'data.json')))
lock = threading.Lock()


def append(name, record):
	with lock:
		path = os.path.join(folder, name)
		with open(path, 'a') as f:
			f.write(json.dumps(record) + '\n')
		with open(path) as f:
			return sum(1 for _ in f)


def dealer(args):
	return data['dealers'].get(args.get('dealerId') or '', {})


def employee(args):
	for login in dealer(args).get('logins', []):
		if login['user'] == args.get('userName') and login['password'] == args.get('password'):
			return login['employee']
	return 0


def items(tag, fields, rows):
	return ''.join('<%s>%s</%s>' % (tag, ''.join('<%s>%s</%s>' % (f, escape(str(v)), f) for f, v in zip(fields, row)), tag) for row in rows)


def staff(args, role):
	return items('SalesPerson', ('EmployeeId', 'Name'), [(e['id'], e['name']) for e in dealer(args).get('employees', []) if e[role]])


makes = dict((m[0], m[1]) for m in data['makes'])
METHODS = {
	'ValidateLogin': employee,
	'GetStates': lambda a: items('State', ('Abbreviation', 'Name'), data['states']),
	'GetTitles': lambda a: items('Title', ('TitleId', 'Description'), data['titles']),
	'GetMakes': lambda a: items('VehicleMake', ('MakeId', 'Name'), data['makes']),
	'GetModels': lambda a: items('VehicleModel', ('ModelId', 'MakeId', 'Name', 'FullName'), [m + [makes[m[1]] + ' ' + m[2]] for m in data['models']]),
	'GetSalespeople': lambda a: staff(a, 'salesperson'),
	'GetDeskManagers': lambda a: staff(a, 'deskManager'),
	'GetLocations': lambda a: items('Location', ('Id', 'Name'), [(l['id'], l['name']) for l in dealer(a).get('locations', [])]),
	'GetDealerOption': lambda a: escape(dealer(a).get('options', {}).get(a.get('option'), '')),
	'UploadLicenses': lambda a: append('customers.jsonl', a),
}


def envelope(body):
	return ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/">'
		'<soap:Body>%s</soap:Body></soap:Envelope>' % body).encode('utf-8')


class Handler(BaseHTTPRequestHandler):
	def answer(self, code, body, ctype, headers=()):
		self.send_response(code)
		self.send_header('Content-Type', ctype)
		self.send_header('Content-Length', str(len(body)))
		for h in headers:
			self.send_header(*h)
		self.end_headers()
		self.wfile.write(body)

	# The sign-in page reads its fields from the query string or a posted form, as an ASP.NET page's Request[name] does.
	def signin(self, form):
		url = urlsplit(self.path)
		if url.path.lower() != '/signin/signin.aspx':
			return self.answer(404, b'Not found', 'text/plain')
		q = dict((k, v[0]) for k, v in parse_qs(url.query + '&' + form).items())
		args = {'dealerId': q.get('txtdealerid'), 'userName': q.get('txtusername'), 'password': q.get('txtpassword')}
		ok = employee(args) > 0
		append('calls.jsonl', {'method': 'signin', 'url': self.path, 'args': args, 'valid': ok})
		if ok:
			self.answer(200, b'<html><body>Signed in</body></html>', 'text/html', [('Set-Cookie', 'ASP.NET_SessionId=%s; path=/' % secrets.token_hex(12))])
		else:
			self.answer(200, b'<html><body>The login is not valid.</body></html>', 'text/html')

	def do_GET(self):
		self.signin('')

	def do_POST(self):
		body = self.rfile.read(int(self.headers.get('Content-Length') or 0))
		if urlsplit(self.path).path.lower() != SERVICE.lower():
			return self.signin(body.decode('ascii'))
		try:
			call = ET.fromstring(body).find('{http://schemas.xmlsoap.org/soap/envelope/}Body')[0]
			name = call.tag.split('}')[-1]
			args = dict((p.tag.split('}')[-1], p.text or '') for p in call)
			append('calls.jsonl', {'method': name, 'args': args})
			result = METHODS[name](args)
		except Exception as e:
			fault = '<soap:Fault><faultcode>soap:Server</faultcode><faultstring>%s</faultstring></soap:Fault>' % escape(repr(e))
			return self.answer(500, envelope(fault), 'text/xml; charset=utf-8')
		self.answer(200, envelope('<%sResponse xmlns="%s"><%sResult>%s</%sResult></%sResponse>' % (name, NS, name, result, name, name)), 'text/xml; charset=utf-8')

	def log_message(self, *a):
		pass


os.makedirs(folder, exist_ok=True)
ThreadingHTTPServer(('127.0.0.1', port), Handler).serve_forever()
