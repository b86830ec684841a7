// Socket.IO echo server for the tests: every event comes back to its sender with the same arguments.
const http = require('http');
const { Server } = require('socket.io');
const srv = http.createServer();
const io = new Server(srv);
io.on('connection', s => { s.onAny((ev, ...a) => s.emit(ev, ...a)); });
srv.listen(Number(process.argv[2] || 0), '127.0.0.1', () => console.log('PORT ' + srv.address().port));
