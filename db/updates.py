#!/usr/bin/env python3
"""Runs the schema-update pages once, as the admin would: signs in on Login.aspx, then on each Updates page
presses Update and confirms with the admin password. Used by start.sh on a fresh database."""
import html, http.cookiejar, re, sys, time, urllib.error, urllib.parse, urllib.request

site = sys.argv[1]
password = sys.argv[2] if len(sys.argv) > 2 else 'admin'
opener = urllib.request.build_opener(urllib.request.HTTPCookieProcessor(http.cookiejar.CookieJar()))

def fetch(url, fields=None):
    data = urllib.parse.urlencode(fields).encode() if fields is not None else None
    with opener.open(url, data) as r:
        return r.geturl(), r.read().decode('utf-8', 'replace')

def post_back(url, page, fields):
    form = {m.group(1): html.unescape(m.group(2)) for m in
            re.finditer(r'<input[^>]*type="hidden"[^>]*name="([^"]*)"[^>]*value="([^"]*)"', page)}
    form.update(fields)
    return fetch(url, form)

for attempt in range(60):  # nginx answers 502 until the site server takes its first request
    try:
        url, page = fetch(site + '/Login.aspx')
        break
    except urllib.error.HTTPError as e:
        if e.code != 502 or attempt == 59:
            raise
        time.sleep(1)
url, page = post_back(url, page, {'AdminUserName': 'admin', 'AdminPassword': password,
                                  'imgBtnLoginAdmin.x': '1', 'imgBtnLoginAdmin.y': '1'})
# Reset_AllPrimaryKey (ResetAllPrimaryKey) opens on its confirm step; it adds the auto_e_no keys that Updates joins on.
for name in ('Updates2010', 'Updates2011', 'Updates2012', 'Updates2013', 'Reset_AllPrimaryKey', 'Updates'):
    url, page = fetch(site + '/' + name + '.aspx')
    if name != 'Reset_AllPrimaryKey':
        url, page = post_back(url, page, {'btnOk': 'Update'})
    url, page = post_back(url, page, {'Admin_Password': password, 'btnConfirmOk': 'OK'})
    error = re.search(r'id="ErrorMessage"[^>]*>([^<]+)<', page)
    print(name + ': ' + (error.group(1) if error else 'done'))
