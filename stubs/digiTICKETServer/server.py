#!/usr/bin/env python3
"""Stand-in for the digiTICKET server (a host the project cannot have).

Answers what the client's WebRequestClient sends: POST {base}Request.ashx with an XML Package
(<Package><UserId/><DeviceName/><Request><RequestType/><RequestList>items</RequestList><Header/></Request></Package>)
and GET {base}Customers/<badge>.png. Rows are kept per type (the element name) and key (the
<Type>Id element, e.g. TicketId); it starts from the seed files in data/ and stores what it is sent.
Replies are what the client reads: Select -> the matching rows, Save/Sync -> one Transaction
per item, Utility -> per option (Login, ServerGetUtc, ...), failures -> an <Exception> element.
A Device select naming a device with no row yet (the client's DeviceCache asks for its own
AppConfig.DeviceName, "L-<machine>-<hardware id>") registers it, so login finds this machine.

  python3 server.py [--port 8080] [--data DIR]     (listens on 127.0.0.1)
"""
import argparse, base64, copy, datetime, glob, os, re, sys, threading
import xml.etree.ElementTree as ET
from xml.sax.saxutils import escape
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

LOCK = threading.Lock()
STORE = {}  # type name -> {key text -> Element}
SKIP = {'ModifiedBy', 'ModifiedDate', 'SelectFilter'}
AMBIENT = {'X', 'WA=='}  # a large column's placeholder in a template: not asked for, so not sent


def fragment(text):
    rows = list(ET.fromstring('<r>%s</r>' % text)) if text.strip() else []
    for row in rows:  # the client reads no whitespace between elements
        for e in row.iter():
            if e.tail is not None and not e.tail.strip():
                e.tail = None
            if len(e) and e.text is not None and not e.text.strip():
                e.text = None
    return rows


def key_name(row):
    return row.tag + 'Id'


def key_of(row):
    return row.findtext(key_name(row))


def put(row):
    """Stores a row and its child rows (collections of typed elements), giving new rows a key."""
    table = STORE.setdefault(row.tag, {})
    if key_of(row) in (None, '', '0'):  # the client leaves a new row's 0 key out
        key = row.find(key_name(row))
        if key is None:
            key = ET.Element(key_name(row))
            row.insert(0, key)
        key.text = str(max([int(k) for k in table if k and k.isdigit()] + [0]) + 1)
    if row.find('Active') is None:  # the column's default, as the database gives it
        ET.SubElement(row, 'Active').text = 'true'
    stamp = row.find('ModifiedDate')
    if stamp is None:
        stamp = ET.SubElement(row, 'ModifiedDate')
    stamp.text = datetime.datetime.utcnow().strftime('%Y-%m-%dT%H:%M:%S')
    for holder in list(row):
        children = [c for c in holder if len(c)]
        if children and holder.tag.endswith('s'):
            for child in children:
                link = child.find(key_name(row))
                if link is None:
                    link = ET.SubElement(child, key_name(row))
                link.text = key_of(row)
                put(child)
            row.remove(holder)
    table[key_of(row)] = row
    return row


def literal(node):
    lit = node.find('Literal') if node is not None else None
    return None if lit is None else (lit.findtext('Value') or '')


def condition_holds(cond, row):
    if cond.tag == 'ConditionCollection' or cond.tag == 'SelectFilter':
        items = [c for c in cond.find('Items') or []]
        results = [condition_holds(c, row) for c in items]
        return any(results) if cond.findtext('LogicalOperator') == 'Or' else all(results)
    field = cond.find('Value0/Field')
    if field is None:
        return True
    value = row.findtext(field.findtext('Name') or '')
    kind = cond.findtext('ConditionType') or ('IsNull' if cond.tag == 'UnaryCondition' else 'Equal')
    if kind in ('IsNull', 'IsNotNull'):
        return (value in (None, '')) == (kind == 'IsNull')
    target = literal(cond.find('Value1'))
    if target is None:
        return True
    def num(x):
        try: return float(x)
        except (TypeError, ValueError): return x or ''
    a, b = num(value), num(target)
    if type(a) != type(b): a, b = str(value or ''), target
    return {'Equal': a == b, 'NotEqual': a != b, 'GreaterThan': a > b, 'GreaterThanEqual': a >= b,
            'LessThan': a < b, 'LessThanEqual': a <= b,
            'Like': like(target, value), 'NotLike': not like(target, value)}.get(kind, True)


def like(pattern, value):
    """SQL LIKE, as the database compares: % any text, _ one character, no case."""
    regex = ''.join('.*' if c == '%' else '.' if c == '_' else re.escape(c) for c in str(pattern))
    return re.fullmatch(regex, str(value or ''), re.I | re.S) is not None


def matches(template, row):
    for field in template:
        if len(field) or field.tag in SKIP:
            continue
        if (field.text or '') in ('', '0', 'false') or field.text in AMBIENT:
            continue
        if (row.findtext(field.tag) or '') != field.text:
            return False
    flt = template.find('SelectFilter/SelectFilter')
    return flt is None or condition_holds(flt, row)


def with_children(template, row):
    """Fills the collections the template asks for with the stored rows that point back at the row."""
    result = copy.deepcopy(row)
    for field in template:
        if field.text in AMBIENT and result.find(field.tag) is not None:
            result.remove(result.find(field.tag))
    for holder in template:
        for child in list(holder):
            rows = [r for r in STORE.get(child.tag, {}).values()
                    if r.findtext(key_name(row)) == key_of(row) and matches(child, r)]
            if rows:
                box = result.find(holder.tag)
                if box is None:
                    box = ET.SubElement(result, holder.tag)
                box.extend(with_children(child, r) for r in rows)
    return result


def select(items):
    out = []
    for template in items:
        name = template.findtext('Name')
        if template.tag == 'LookupGroup':  # a cache's load: every stored row of the type the group names
            group = ET.fromstring('<LookupGroup><Name>%s</Name></LookupGroup>' % escape(name or ''))
            rows = list(STORE.get(name, {}).values())
            if rows:  # as the client writes a group: no Items element when it holds none
                ET.SubElement(group, 'Items').extend(copy.deepcopy(rows))
            out.append(group)
            continue
        if template.tag == 'Device' and name and not any(r.findtext('Name') == name for r in STORE.get('Device', {}).values()):
            put(ET.fromstring('<Device><Name>%s</Name><Platform>%s</Platform></Device>' % (escape(name), escape(template.findtext('Platform') or ''))))
        for row in list(STORE.get(template.tag, {}).values()):
            if matches(template, row):
                out.append(with_children(template, row))
    return out


def exception(message, kind='System.UnauthorizedAccessException'):
    return '<Exception><ExceptionType>%s</ExceptionType><Message>%s</Message></Exception>' % (kind, message)


def users(name):
    return [r for t in ('User', 'Officer') for r in STORE.get(t, {}).values()
            if (r.findtext('UserName') or '').lower() == (name or '').lower()]


def utility(option, header):
    if option == 'ServerGetUtc':
        return '<ServerUTC>%s</ServerUTC>' % datetime.datetime.utcnow().strftime('%Y-%m-%dT%H:%M:%SZ')
    if option in ('Login', 'ChangePassword'):
        password = header.get('PASSWORD', header.get('OLDPASSWORD'))
        found = [u for u in users(header.get('USERNAME')) if (u.findtext('Password') or '') == (password or '')]
        if not found:
            return exception('Invalid user name or password')
        if option == 'ChangePassword':
            found[0].find('Password').text = header.get('NEWPASSWORD')
        return ET.tostring(found[0], encoding='unicode')
    if option in ('OfficerCheckoutTickets', 'AllocateTicketBook'):
        # allocating: the officer's books (of the ticket type asked for) go to the device named or asking;
        # checking out: a book of no officer yet (of the type) becomes the officer's, on that device
        checkout = option == 'OfficerCheckoutTickets'
        books = [r for r in STORE.get('TicketBook', {}).values() if r.findtext('OfficerId') == (None if checkout else header.get('OfficerId', r.findtext('OfficerId')))
                 and r.findtext('TicketTypeParameterId') == header.get('TicketTypeParameterId', r.findtext('TicketTypeParameterId'))]
        device = header.get('DeviceId') or next((r.findtext('DeviceId') for r in STORE.get('Device', {}).values() if r.findtext('Name') == header.get('DeviceName')), None)
        for r in books[:1] if checkout else books:
            for tag, text in (('DeviceId', device), ('OfficerId', header.get('OfficerId')))[:2 if checkout else 1]:
                (r.find(tag) if r.find(tag) is not None else ET.SubElement(r, tag)).text = text
        if option == 'AllocateTicketBook':
            return ''
        if not books:
            return exception('No ticket book to check out', 'System.InvalidOperationException')
        book = copy.deepcopy(books[0])
        book.tag = 'CheckedOutTicketBook'  # the client reads the checked-out book under this name
        return ET.tostring(book, encoding='unicode')
    if option == 'CreateExportData':  # the export file of the tickets, as a serialized DataInfo
        ids = set((header.get('ActualExportItemIds') or '').split(','))
        rows = ''.join(ET.tostring(r, encoding='unicode') for k, r in STORE.get('Ticket', {}).items() if k in ids)
        content = base64.b64encode(('<Tickets>%s</Tickets>' % rows).encode('utf-8')).decode('ascii')
        return '<DataInfo><Name>Export_%s.xml</Name><Content>%s</Content></DataInfo>' % (header.get('ExporterId'), content)
    if option == 'UpdateAutoExportStatus':  # records each ticket of the request key as exported
        exporter = [r for r in STORE.get('Exporter', {}).values() if r.findtext('Name') == header.get('ExporterName')]
        for ticket_id in filter(None, (header.get('AutoExportRequestKey') or '').split(',')):
            item = ET.Element('ExportItem')
            for tag, text in (('TicketId', ticket_id), ('ExporterId', exporter[0].findtext('ExporterId') if exporter else None),
                              ('IsSuccess', 'true'), ('ExportDate', datetime.datetime.utcnow().strftime('%Y-%m-%dT%H:%M:%S'))):
                ET.SubElement(item, tag).text = text
            put(item)
        return 'true'
    if option == 'GetScofflaw':  # the offenders of the type named, in one collection, as Id and c0.. columns only
        rows = list(STORE.get(header.get('TYPENAME'), {}).values())[int(header.get('OFFSETINDEX') or 0):][:int(header.get('COUNT') or 0)]
        return '<Scofflaws>%s</Scofflaws>' % ''.join('<%s>%s</%s>' % (r.tag, ''.join(ET.tostring(c, encoding='unicode') for c in r if re.fullmatch(r'Id|c\d+', c.tag)), r.tag) for r in rows)
    stored = {'NotificationGetPendingNotifications': 'Notification', 'GetChangeSets': 'ChangeSet',
              'GetTicketCheckoutBlockInfo': 'TicketCheckoutBlockInfo', 'SyncFiles': 'SyncedFile'}.get(option)
    return ''.join(ET.tostring(r, encoding='unicode') for r in STORE.get(stored, {}).values())


def use_number(ticket):
    """A ticket the server takes uses its citation number: the number leaves its book's remaining ones."""
    number = int(ticket.findtext('RawCitationNumber') or 0)
    for book in STORE.get('TicketBook', {}).values():
        if book.findtext('TicketTypeParameterId') == ticket.findtext('TicketTypeParameterId') and book.find('TicketNumbers') is not None:
            left = []
            for r in filter(None, book.findtext('TicketNumbers').split(',')):
                a, b = int(r.split('-')[0]), int(r.split('-')[-1])
                left += [(a, number - 1), (number + 1, b)] if a <= number <= b else [(a, b)]
            book.find('TicketNumbers').text = ','.join('%d-%d' % r for r in left if r[0] <= r[1])


def handle(body):
    package = ET.fromstring(body)
    request = package.find('Request')
    kind = request.findtext('RequestType') or 'Select'
    items = list(request.find('RequestList') or [])
    header = {h.tag: (h.text or '') for h in (request.find('Header') or [])}
    header['DeviceName'] = package.findtext('DeviceName')
    with LOCK:
        if kind == 'Utility':
            return utility(header.get('UtilityOption'), header)
        if kind == 'Select':
            return ''.join(ET.tostring(r, encoding='unicode') for r in select(items))
        saved = [put(copy.deepcopy(i)) for i in items]
        for ticket in (t for i in items for t in i.iter('Ticket')):
            use_number(ticket)
        return ''.join('<Transaction><Result>%s</Result></Transaction>' % ET.tostring(r, encoding='unicode') for r in saved)


class Handler(BaseHTTPRequestHandler):
    def reply(self, code, data, kind='text/xml; charset=utf-8'):
        self.send_response(code)
        self.send_header('Content-Type', kind)
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_POST(self):
        if not self.path.lower().split('?')[0].endswith('request.ashx'):
            return self.reply(404, b'')
        body = self.rfile.read(int(self.headers.get('Content-Length') or 0))
        try:
            text = handle(body.decode('utf-8-sig'))
        except Exception as e:  # the client reads an <Exception> reply as the failure
            text = exception(str(e), 'System.InvalidOperationException')
        self.reply(200, text.encode('utf-8'))

    def do_GET(self):
        m = re.search(r'/Customers/([^/]+\.png)$', self.path)
        path = m and os.path.join(DATA, 'Customers', os.path.basename(m.group(1)))
        if path and os.path.isfile(path):
            return self.reply(200, open(path, 'rb').read(), 'image/png')
        self.reply(404, b'')


if __name__ == '__main__':
    parser = argparse.ArgumentParser(description='digiTICKET server stand-in')
    parser.add_argument('--port', type=int, default=8080)
    parser.add_argument('--data', default=os.path.join(os.path.dirname(os.path.abspath(__file__)), 'data'))
    args = parser.parse_args()
    DATA = args.data
    for name in sorted(glob.glob(os.path.join(DATA, '*.xml'))):
        for row in fragment(open(name, encoding='utf-8').read()):
            put(row)
    server = ThreadingHTTPServer(('127.0.0.1', args.port), Handler)
    print('digiTICKET stand-in on http://127.0.0.1:%d/' % server.server_port, flush=True)
    server.serve_forever()
