// A plain stand-in for the coin-pusher game's server: REST under /api and socket.io, state in memory.
const http = require('http');
const crypto = require('crypto');
const { Server } = require('socket.io');

const PORT = Number(process.env.PORT) || 8000;
const users = {};   // email -> user
const tokens = {};  // token -> email

const SHOP = [
  { id: 'potion1', name: 'Potion x1', description: 'One potion', price: 50, potion: 1 },
  { id: 'potion2', name: 'Potion x2', description: 'Two potions', price: 90, potion: 2 },
  { id: 'potion3', name: 'Potion x3', description: 'Three potions', price: 120, potion: 3 },
  { id: 'potion5', name: 'Potion x5', description: 'Five potions', price: 180, potion: 5 },
];
const ITEMS = [
  { name: 'Gold bar', description: 'Worth 5 coins', coin: 5 },
  { name: 'Diamond', description: 'Worth 10 coins', coin: 10 },
  { name: 'Giant coin', description: 'Worth 20 coins', coin: 20 },
];
const MISSIONS = [
  { type: 1, name: 'Push a coin', description: 'Push one coin', requirement: 1, reward: 20, counter: 'pushCount' },
  { type: 2, name: 'Drop 10 coins', description: 'Win 10 coins', requirement: 10, reward: 50, counter: 'dropCount' },
  { type: 3, name: 'Spend 100 coins', description: 'Spend 100 coins', requirement: 100, reward: 30, counter: 'spendCount' },
];
// Coins paid for an item that falls in front, by CoinType number (Potion, 3, pays a potion).
const VALUES = { 0: 1, 1: 5, 2: 10, 8: 20 };

function makeUser(email) {
  const pool = [];
  for (let i = 1; i <= 10; i++) {
    pool.push({ id: i, type: 0, attr: `${i % 5}.5,1,${Math.floor(i / 5) + 2}`, rotate: '0,0,0' });
  }
  // A new player starts with a full quake bar and five potions, to try the power-ups.
  return {
    email, name: email.split('@')[0], avatar: '0', id: crypto.randomUUID(),
    coin: 100, potion: 5, quakeCoin: 40, level: 1, exp: 0, nextLevelRequirement: 10,
    spendCount: 0, dropCount: 0, totalItem: 0, pushCount: 0, claimed: {},
    isNewPool: true, pool, nextId: 11,
  };
}

function publicUser(u) {
  return { email: u.email, name: u.name, avatar: u.avatar, coin: u.coin, level: u.level,
    exp: u.exp, nextLevelRequirement: u.nextLevelRequirement, potion: u.potion };
}

function coinData(u) {
  return { coin: u.coin, quake: u.quakeCoin, potion: u.potion };
}

function pushCoinChanged(socketId, u) {
  const socket = io.sockets.sockets.get(socketId);
  if (socket) socket.emit('CoinChanged', coinData(u));
}

function userFromRequest(req) {
  const token = (req.headers.authorization || '').replace(/^Bearer\s+/, '');
  return users[tokens[token]];
}

function send(res, body, status = 200) {
  res.writeHead(status, { 'Content-Type': 'application/json' });
  res.end(JSON.stringify(body));
}

function readForm(req) {
  return new Promise((resolve) => {
    let body = '';
    req.on('data', (chunk) => { body += chunk; });
    req.on('end', () => resolve(Object.fromEntries(new URLSearchParams(body))));
  });
}

async function handle(req, res) {
  const url = new URL(req.url, 'http://localhost');
  const path = url.pathname.replace(/\/+$/, '');
  const form = req.method === 'POST' ? await readForm(req) : {};
  const user = userFromRequest(req);
  const route = req.method + ' ' + path;
  console.log(req.method, url.pathname);

  if (route === 'POST /api/profile/login') {
    if (!/^[^@\s]+@[^@\s]+$/.test(form.email || '')) return send(res, { code: 1, message: 'A valid email is required' });
    if (!users[form.email]) users[form.email] = makeUser(form.email);
    const token = crypto.randomBytes(16).toString('hex');
    tokens[token] = form.email;
    return send(res, { code: 0, data: { accessToken: token, user: publicUser(users[form.email]) } });
  }
  if (route === 'GET /api/shop/shopList') return send(res, { code: 0, data: SHOP });
  if (route === 'GET /api/shop/itemList') return send(res, { code: 0, data: ITEMS });
  if (route === 'GET /api/config/getGameVersion') return send(res, { code: 0, data: { version: '1.0.0' } });
  if (route === 'GET /api/notification/getNotiFromCMS') {
    return send(res, { code: 0, data: { Notification: 'Welcome to the coin pusher!' } });
  }
  if (route === 'GET /api/game/getRankingList') {
    const limit = Number(url.searchParams.get('limit')) || 5;
    const list = Object.values(users).sort((a, b) => b.coin - a.coin).slice(0, limit)
      .map((u) => ({ name: u.name, coin: u.coin, avatar: u.avatar }));
    return send(res, { code: 0, data: { data: list } });
  }
  if (route === 'GET /api/mission/getMissionListShow') {
    const u = user || users[url.searchParams.get('email')];
    if (!u) return send(res, { code: 401, message: 'Unauthorized' }, 401);
    const list = MISSIONS.map((m) => ({ name: m.name, description: m.description, reward: m.reward,
      type: m.type, requirement: m.requirement, process: Math.min(u[m.counter], m.requirement),
      isClaimed: !!u.claimed[m.type] }));
    return send(res, { code: 0, data: list });
  }
  // Everything below needs the Bearer token of a logged-in user.
  if (!user && /^\/api\/(profile|shop|mission)\//.test(path)) {
    return send(res, { code: 401, message: 'Unauthorized' }, 401);
  }
  if (route === 'POST /api/profile/updateInfo') {
    if (form.name) {
      const taken = Object.values(users).some((u) => u !== user && u.name === form.name);
      if (taken) return send(res, { code: 1, message: 'Username is already exist' });
      user.name = form.name;
    }
    if (form.avatar) user.avatar = form.avatar;
    return send(res, { code: 0 });
  }
  if (route === 'GET /api/profile/getUserInfo') return send(res, { code: 0, data: publicUser(user) });
  if (route === 'POST /api/shop/buyShopItem') {
    const pack = SHOP.find((p) => p.id === form.id_item);
    if (!pack) return send(res, { code: 1, message: 'Unknown item' });
    if (user.coin < pack.price) return send(res, { code: 1, message: 'Not enough coin' });
    user.coin -= pack.price;
    user.potion += pack.potion;
    user.spendCount += pack.price;
    pushCoinChanged(form.socket_id, user);
    return send(res, { code: 0 });
  }
  if (route === 'POST /api/mission/claimMission') {
    const m = MISSIONS.find((x) => x.type === Number(form.type));
    if (!m || user[m.counter] < m.requirement || user.claimed[m.type]) {
      return send(res, { code: 1, message: 'Mission cannot be claimed' });
    }
    user.coin += m.reward;
    user.claimed[m.type] = true;
    pushCoinChanged(form.socket_id, user);
    return send(res, { code: 0 });
  }
  return send(res, { code: 404, message: 'Not found' }, 404);
}

const server = http.createServer((req, res) => {
  handle(req, res).catch((err) => {
    console.log('error', err.message);
    send(res, { code: 500, message: 'Server error' }, 500);
  });
});
const io = new Server(server);

// The C# client may send an object or a JSON string.
function parse(arg) {
  if (typeof arg === 'string') {
    try { return JSON.parse(arg); } catch (e) { return {}; }
  }
  return arg || {};
}

io.on('connection', (socket) => {
  // Every event but auth needs a bound user; before auth they are ignored.
  const on = (name, handler) => socket.on(name, (arg) => {
    const u = users[socket.data.email];
    console.log(name, socket.id, u ? u.email : '(no user)');
    if (u) handler(u, parse(arg));
  });

  socket.on('auth', (arg) => {
    socket.data.email = tokens[parse(arg).token];
    console.log('auth', socket.id, socket.data.email || '(unknown token)');
  });

  on('LoadGame', (u) => {
    socket.emit('LoadGame', { email: u.email, spendCount: u.spendCount, totalItem: u.totalItem,
      quakeCoin: u.quakeCoin, dropCount: u.dropCount, isNewPool: u.isNewPool, id: u.id, pool: u.pool });
  });

  on('PushCoin', (u) => {
    if (u.coin < 1) return socket.emit('CoinChanged', coinData(u));
    u.coin -= 1;
    u.spendCount += 1;
    u.pushCount += 1;
    const item = { id: u.nextId++, type: u.pushCount % 5 === 0 ? 1 : 0, attr: '0,0,0', rotate: '0,0,0' };
    u.pool.push(item);
    socket.emit('CoinChanged', coinData(u));
    socket.emit('FallItem', { id: item.id, type: item.type });
  });

  on('DropCoin', (u, data) => {
    const index = u.pool.findIndex((p) => p.id === Number(data.id));
    const item = index >= 0 ? u.pool.splice(index, 1)[0] : null;
    if (!data.inFront) return;
    if (!item) u.coin += 1;
    else if (item.type === 3) u.potion += 1;
    else u.coin += item.type in VALUES ? VALUES[item.type] : 3;
    u.quakeCoin += 1;
    u.dropCount += 1;
    u.totalItem += 1;
    u.exp += 1;
    socket.emit('CoinChanged', coinData(u));
    if (u.exp >= u.nextLevelRequirement) {
      u.exp = 0;
      u.level += 1;
      u.nextLevelRequirement += 50;
      socket.emit('LevelUp', { level: u.level });
    }
  });

  on('SaveCoin', (u, data) => {
    const id = Number(data.id);
    const item = u.pool.find((p) => p.id === id);
    if (item) {
      item.attr = data.attr;
      item.rotate = data.rotate;
    } else {
      u.pool.push({ id, type: 0, attr: data.attr, rotate: data.rotate });
    }
  });

  on('SaveGame', (u) => { u.isNewPool = false; });

  on('UseItem', (u, data) => {
    const cost = { quake: 40, potion2: 2, potion4: 4, potion5: 5 }[data.type];
    const stock = data.type === 'quake' ? 'quakeCoin' : 'potion';
    if (!cost || u[stock] < cost) return socket.emit('CoinChanged', coinData(u));
    u[stock] -= cost;
    socket.emit('CoinChanged', coinData(u));
    if (data.type === 'quake') socket.emit('UseItem', { quake: 5, wallcoin: false, quakeLevelUsePotion: 0 });
    if (data.type === 'potion4') socket.emit('UseItem', { quake: 0, wallcoin: false, quakeLevelUsePotion: 10 });
    if (data.type === 'potion5') socket.emit('UseItem', { quake: 0, wallcoin: true, quakeLevelUsePotion: 0 });
    if (data.type === 'potion2') {
      const item = { id: u.nextId++, type: 8, attr: '0,0,0', rotate: '0,0,0' };
      u.pool.push(item);
      socket.emit('FallItem', { id: item.id, type: 8 });
    }
  });
});

server.listen(PORT, '127.0.0.1', () => console.log(`stand-in server on http://127.0.0.1:${PORT}`));
