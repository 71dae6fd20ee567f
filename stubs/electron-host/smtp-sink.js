// Stand-in for a mail server: takes every message sent to it over SMTP on 127.0.0.1 and writes it
// to a file in the folder SMTP_SINK_DIR (default ./mail), one file per message.
//   node smtp-sink.js [port]   (DRALAZA_SMTP_HOST/DRALAZA_SMTP_PORT point the program here)
const net = require('net');
const fs = require('fs');
const path = require('path');
const port = Number(process.argv[2] || process.env.SMTP_SINK_PORT || 2525);
const folder = process.env.SMTP_SINK_DIR || path.join(__dirname, 'mail');
fs.mkdirSync(folder, { recursive: true });
let count = 0;

net.createServer((socket) => {
  let buffer = '';
  let inData = false;
  let envelope = { from: '', to: [] };
  const reply = (line) => socket.write(line + '\r\n');
  reply('220 localhost smtp-sink');
  socket.on('data', (chunk) => {
    buffer += chunk.toString('utf8');
    for (;;) {
      if (inData) {
        const end = buffer.indexOf('\r\n.\r\n');
        if (end < 0) return;
        const message = buffer.slice(0, end);
        buffer = buffer.slice(end + 5);
        inData = false;
        const file = path.join(folder, `${Date.now()}-${++count}.eml`);
        fs.writeFileSync(file, `X-Envelope-From: ${envelope.from}\r\nX-Envelope-To: ${envelope.to.join(', ')}\r\n${message}`);
        envelope = { from: '', to: [] };
        reply('250 queued');
        continue;
      }
      const eol = buffer.indexOf('\r\n');
      if (eol < 0) return;
      const line = buffer.slice(0, eol);
      buffer = buffer.slice(eol + 2);
      const verb = line.slice(0, 4).toUpperCase();
      if (verb === 'EHLO' || verb === 'HELO') reply('250 localhost');
      else if (verb === 'MAIL') { envelope.from = line.slice(10).trim(); reply('250 ok'); }
      else if (verb === 'RCPT') { envelope.to.push(line.slice(8).trim()); reply('250 ok'); }
      else if (verb === 'DATA') { inData = true; reply('354 end with .'); }
      else if (verb === 'QUIT') { reply('221 bye'); socket.end(); }
      else reply('250 ok');
    }
  });
}).listen(port, '127.0.0.1', () => console.log(`[smtp-sink] on ${port}, writing to ${folder}`));
