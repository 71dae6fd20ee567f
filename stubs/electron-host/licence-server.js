// Stand-in for the vendor's licence server: it answers every licence request with a refusal.
//   node licence-server.js [port]   (the settings' LicenceServer points here)
const http = require('http');
const port = Number(process.argv[2] || process.env.LICENCE_SERVER_PORT || 5091);
http.createServer((req, res) => {
  res.writeHead(403, { 'Content-Type': 'text/plain' });
  res.end('No licence is issued for this device');
}).listen(port, '127.0.0.1', () => console.log(`[licence-server] refusing on ${port}`));
