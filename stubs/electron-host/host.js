// Stand-in for the Electron host (Electron itself cannot be had here). Like the real host it opens
// the Electron.NET bridge (socket.io) on a port, starts the program with /electronPort= and
// /electronWebPort=, and answers the bridge calls the program makes: the app version, windows,
// the updater, message boxes, exit and relaunch. There is no screen: a window is only counted.
//
//   node host.js [--bridge-only] [--socket-port N] [--web-port N] [-- command args...]
// --bridge-only answers the bridge without starting a program (tests start it themselves).
const http = require('http');
const { spawn } = require('child_process');
const socketIo = require('socket.io');

const argv = process.argv.slice(2);
const option = (name, fallback) => {
  const i = argv.indexOf(name);
  return i >= 0 ? argv[i + 1] : fallback;
};
const bridgeOnly = argv.includes('--bridge-only');
const socketPort = Number(option('--socket-port', process.env.ELECTRON_SOCKET_PORT || 8100));
const webPort = Number(option('--web-port', process.env.ELECTRON_WEB_PORT || 8101));
const command = argv.includes('--') ? argv.slice(argv.indexOf('--') + 1) : [];
const version = process.env.POS_APP_VERSION || require('./package.json').version;

let program = null;
let relaunching = false;
let exiting = false;
let windows = 0;

function startProgram() {
  if (bridgeOnly || command.length === 0) return;
  exiting = false;
  program = spawn(command[0], [...command.slice(1), `/electronPort=${socketPort}`, `/electronWebPort=${webPort}`], { stdio: 'inherit' });
  program.on('exit', (code) => {
    program = null;
    if (relaunching) { relaunching = false; startProgram(); } else { process.exit(code || 0); }
  });
}

function stopProgram(then) {
  if (!program) return then && then();
  program.once('exit', () => then && then());
  program.kill('SIGTERM');
}

const server = http.createServer();
const io = socketIo(server, { pingTimeout: 60000 });
io.on('connection', (socket) => {
  console.log('[electron-host] program connected');
  socket.on('appGetVersion', () => socket.emit('appGetVersionCompleted', version));
  socket.on('appGetName', () => socket.emit('appGetNameCompleted', 'PODralaza'));
  socket.on('createBrowserWindow', (options, url) => {
    windows += 1;
    console.log(`[electron-host] window ${windows} for ${url || ''}`);
    socket.emit('BrowserWindowCreated', windows);
  });
  socket.on('autoUpdaterCheckForUpdates', (guid) =>
    socket.emit('autoUpdaterCheckForUpdatesComplete' + guid, { updateInfo: { version }, versionInfo: { version } }));
  socket.on('showMessageBox', (...args) => {
    const guid = args[args.length - 1];
    console.log('[electron-host] message box', JSON.stringify(args.length > 2 ? args[1] : args[0]));
    socket.emit('showMessageBoxComplete' + guid, [0, false]);
  });
  // As in Electron, exit ends the program at once and starts it again only when a relaunch was
  // asked before it; a relaunch asked after the exit comes too late. With --bridge-only the
  // program is not the host's to end.
  socket.on('appExit', () => {
    console.log('[electron-host] exit');
    exiting = true;
    if (!bridgeOnly) stopProgram();
  });
  socket.on('appQuit', () => stopProgram(() => process.exit(0)));
  socket.on('appRelaunch', () => {
    console.log('[electron-host] relaunch' + (exiting ? ' (too late, after exit)' : ''));
    if (!exiting) relaunching = true;
  });
});

server.listen(socketPort, '127.0.0.1', () => {
  console.log(`[electron-host] bridge on ${socketPort}, program on http://localhost:${webPort}`);
  startProgram();
});

for (const signal of ['SIGINT', 'SIGTERM']) process.on(signal, () => stopProgram(() => process.exit(0)));
