// Stand-ins, on one loopback port, for the outside web services the program calls: the payment
// providers Paysera (/paysera) and Swinto (/swinto, its token at /swinto-auth), and the fiscal web
// services fature.al (/fature) and mojafirma.me (/mojafirma). Payments are created and stay
// unpaid; invoices are registered and get a fiscal number computed from them. Every call is
// reported on the console.
//   node web-services.js [port]
const http = require('http');
const crypto = require('crypto');
const port = Number(process.argv[2] || process.env.WEB_SERVICES_PORT || 5092);
const store = new Map();
let sequence = 0;

const digest = (value) => crypto.createHash('sha256').update(JSON.stringify(value)).digest('hex');
const newId = (prefix) => `${prefix}-${++sequence}-${crypto.randomBytes(4).toString('hex')}`;

function handle(method, path, body) {
  const [, service, ...rest] = path.split('?')[0].split('/');
  const query = new URLSearchParams(path.split('?')[1] || '');
  const key = rest.join('/');
  // A copy or a cancellation answers for the invoice it names.
  if (service === 'fature' && method === 'POST' && rest[0] === 'invoices' && rest[2]) {
    const invoice = [...store.values()].find((i) => JSON.stringify(i.request || {}).includes(rest[1])) || handle('POST', '/fature/invoices', { copyOf: rest[1] })[1];
    return [200, { ...invoice, request: undefined, status: true, message: rest[2] === 'copy' ? 'copy' : 'cancelled' }];
  }
  switch (`${service} ${method} ${rest[0] || ''}`) {
    case 'paysera POST orders':
    case 'swinto POST payment-requests': {
      const id = newId(service);
      store.set(id, { id, status: 'pending', paid: false, request: body });
      return [200, { id, status: 'pending' }];
    }
    case 'paysera GET orders':
    case 'swinto GET payment-requests':
      return store.has(rest[1]) ? [200, store.get(rest[1])] : [404, { error: 'unknown payment' }];
    case 'paysera DELETE orders':
      return [200, { deleted: store.delete(rest[1]) }];
    case 'paysera GET spots':
      return [200, { id: `spot-${query.get('identifier')}` }];
    case 'swinto-auth POST token':
      return [200, { access_token: newId('token') }];
    case 'fature POST invoices': {
      const iic = digest(body).slice(0, 32).toUpperCase();
      const fic = digest(iic).slice(0, 36);
      const id = newId('invoice');
      const invoice = {
        status: true, message: 'registered', id,
        data: { invoice: { number: `${sequence}/${new Date().getFullYear()}`, iic, fic, fiscalizedAt: new Date().toISOString(), verifyURL: `https://verify.local/${iic}` } }
      };
      store.set(`fature/${invoice.id}`, { ...invoice, request: body });
      return [200, invoice];
    }
    case 'mojafirma POST sell': {
      const items = (body && body.items) || [];
      const total = items.reduce((sum, i) => sum + Number(i.price || 0) * Number(i.total || i.quantity || 1), 0);
      const ikof = digest(body).slice(0, 32).toUpperCase();
      return [200, {
        id: newId('bill'), nice_id: ++sequence, ikof, jikr: digest(ikof).slice(0, 36),
        header: ['Fiscal bill'], items: items.map((i) => ({ name: i.name, quantity: i.total || i.quantity, taxed_price: i.price, tax: i.total_vat, discount: i.discount, total: Number(i.price || 0) * Number(i.total || i.quantity || 1) })),
        totals: { total: total.toFixed(2), subtotal: total.toFixed(2), tax_value: '0.00' }, taxes: [],
        payment_method: { name: body && body.payment_type }, seller: { name: 'POS', code: 'stand-in' },
        submitted_at: new Date().toISOString(), issued_at: new Date().toISOString(), qr: `https://verify.local/${ikof}`
      }];
    }
    case 'mojafirma POST deposit':
      return [200, { status: true, amount: body && body.amount }];
  }
  if (service === 'fature' && method === 'POST' && rest[0] === 'cash-balance') return [200, { status: true, message: rest[1] }];
  if (service === 'fature' && method === 'POST' && rest[0] === 'users') {
    return [200, { status: true, message: 'registered', api_token: digest(body).slice(0, 40), api_code: digest(body).slice(0, 8) }];
  }
  return [404, { status: false, message: `no such call: ${method} ${path}` }];
}

http.createServer((req, res) => {
  let text = '';
  req.on('data', (chunk) => { text += chunk; });
  req.on('end', () => {
    let body = null;
    try { body = text ? JSON.parse(text) : null; } catch { body = text; }
    const [status, reply] = handle(req.method, req.url, body);
    console.log(`[web-services] ${req.method} ${req.url} -> ${status} ${JSON.stringify(reply).slice(0, 200)}`);
    res.writeHead(status, { 'Content-Type': 'application/json' });
    res.end(JSON.stringify(reply));
  });
}).listen(port, '127.0.0.1', () => console.log(`[web-services] on ${port}`));
