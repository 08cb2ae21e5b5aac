#!/usr/bin/env python3
"""Stand-in for the Twitter API (api.twitter.com and upload.twitter.com), for tests and tries on
this machine. It is not the real service: a small HTTPS server that keeps everything in memory,
checks each request's OAuth 1.0a HMAC-SHA1 signature and answers the calls that the program and
its bundled client library (src/ZendeZa) make, computed from the requests.

stubs/setup.sh makes the certificate, points the two host names at this machine and starts it.
Accounts come from --accounts at start; a token is had only through the PIN sign-in.
Uploaded media and profile images are served back under /stub/ on the same hosts.
"""
import argparse
import base64
import hashlib
import hmac
import itertools
import json
import re
import secrets
import ssl
import struct
import threading
import time
import zlib
from email.utils import formatdate
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qsl, quote, urlsplit

LOCK = threading.Lock()
# IDs in the service's form: time-based and far apart, never one after another.
IDS = itertools.count(int(time.time() * 1000) << 22, 1 << 12)


def enc(value):
    return quote(value, safe="-._~")


def compact(obj):
    return json.dumps(obj, ensure_ascii=False, separators=(",", ":"))


def twitter_date(ts):
    return time.strftime("%a %b %d %H:%M:%S +0000 %Y", time.gmtime(ts))


def png(width, height, rgb):
    """A plain PNG of one colour."""
    row = b"\x00" + bytes(rgb) * width
    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", width, height, 8, 2, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(row * height)) + chunk(b"IEND", b""))


class ApiError(Exception):
    def __init__(self, status, code, message):
        super().__init__(message)
        self.status, self.code, self.message = status, code, message


def not_found(what="Sorry, that page does not exist."):
    return ApiError(404, 34, what)


class Service:
    """The service's state: accounts, tokens, statuses, messages, media and lists."""

    def __init__(self, consumer_key, consumer_secret, accounts):
        self.consumers = {consumer_key: consumer_secret}
        self.users = {}
        for i, name in enumerate(accounts):
            uid = 1000 + i
            self.users[uid] = {"id": uid, "name": name, "screen_name": name, "friends": [], "followers": [],
                               "favorites": set(), "blocks": set()}
        self.request_tokens = {}
        self.access_tokens = {}
        self.statuses = {}
        self.messages = {}
        self.media = {}
        self.lists = {}
        self.rate_windows = {}

    # --- lookups -------------------------------------------------------------------------
    def user_by_name(self, name):
        for u in self.users.values():
            if u["screen_name"].lower() == name.lstrip("@").lower():
                return u
        raise not_found("User not found.")

    def user_from(self, params, me):
        if params.get("user_id"):
            u = self.users.get(int(params["user_id"]))
            if u is None:
                raise not_found("User not found.")
            return u
        if params.get("screen_name"):
            return self.user_by_name(params["screen_name"])
        return me

    def status(self, sid):
        s = self.statuses.get(int(sid))
        if s is None:
            raise ApiError(404, 144, "No status found with that ID.")
        return s

    # --- JSON ----------------------------------------------------------------------------
    def user_json(self, u, host):
        return {"id": u["id"], "id_str": str(u["id"]), "name": u["name"], "screen_name": u["screen_name"],
                "profile_image_url": "https://%s/stub/profile_images/%d.png" % (host, u["id"]),
                "followers_count": len(u["followers"]), "friends_count": len(u["friends"])}

    def status_json(self, s, host, me=None):
        out = {"created_at": twitter_date(s["time"]), "id": s["id"], "id_str": str(s["id"]), "text": s["text"],
               "user": self.user_json(self.users[s["user"]], host),
               "in_reply_to_status_id": s["reply_to"], "in_reply_to_screen_name": s["reply_to_name"],
               "favorited": me is not None and s["id"] in me["favorites"],
               "entities": {"hashtags": [], "urls": [], "user_mentions": [
                   {"screen_name": n} for n in re.findall(r"@([A-Za-z0-9_]{1,20})", s["text"])]}}
        if s["sensitive"] is not None:
            out["possibly_sensitive"] = s["sensitive"]
        if s["media"]:
            media = [{"id": m, "id_str": str(m), "type": "photo",
                      "media_url_https": "https://upload.twitter.com/stub/media/%d" % m} for m in s["media"]]
            out["entities"]["media"] = media
            out["extended_entities"] = {"media": media}
        if s["retweet_of"] is not None:
            out["retweeted_status"] = self.status_json(self.statuses[s["retweet_of"]], host, me)
        return out

    def message_json(self, m, host):
        sender, recipient = self.users[m["sender"]], self.users[m["recipient"]]
        return {"id": m["id"], "id_str": str(m["id"]), "text": m["text"], "created_at": twitter_date(m["time"]),
                "sender": self.user_json(sender, host), "sender_screen_name": sender["screen_name"],
                "recipient": self.user_json(recipient, host), "recipient_screen_name": recipient["screen_name"]}

    def list_json(self, lst, host):
        return {"id": lst["id"], "id_str": str(lst["id"]), "name": lst["name"], "slug": lst["slug"],
                "mode": lst["mode"], "description": lst["description"], "member_count": len(lst["members"]),
                "user": self.user_json(self.users[lst["owner"]], host)}

    def rate_limit(self, token, endpoint, limit=180, window=15 * 60):
        """Counts a read of the endpoint by the token in its 15-minute window; answers the headers."""
        now = time.time()
        start, used = self.rate_windows.get((token, endpoint), (now, 0))
        if now >= start + window:
            start, used = now, 0
        used += 1
        self.rate_windows[(token, endpoint)] = (start, used)
        return [("x-rate-limit-limit", str(limit)), ("x-rate-limit-remaining", str(max(limit - used, 0))),
                ("x-rate-limit-reset", str(int(start + window)))]

    # --- creation ------------------------------------------------------------------------
    def new_status(self, me, text, reply_to=None, media=(), sensitive=None, retweet_of=None):
        if text == "" and not media and retweet_of is None:
            raise ApiError(403, 170, "Missing required parameter: status.")
        reply_name = None
        if reply_to:
            reply_name = self.users[self.status(reply_to)["user"]]["screen_name"]
        for m in media:
            if m not in self.media:
                raise ApiError(400, 324, "The validation of media ids failed.")
        s = {"id": next(IDS), "time": time.time(), "user": me["id"], "text": text,
             "reply_to": int(reply_to) if reply_to else None, "reply_to_name": reply_name,
             "media": list(media), "sensitive": sensitive, "retweet_of": retweet_of}
        self.statuses[s["id"]] = s
        return s

    def add_media(self, data, content_type):
        mid = next(IDS)
        self.media[mid] = (data, content_type or "application/octet-stream")
        return mid

    # --- timelines -----------------------------------------------------------------------
    def timeline(self, statuses, params, host, me):
        since = int(params.get("since_id") or 0)
        max_id = int(params.get("max_id") or 0)
        count = int(params.get("count") or 20)
        picked = [s for s in sorted(statuses, key=lambda s: s["id"], reverse=True)
                  if s["id"] > since and (max_id == 0 or s["id"] <= max_id)]
        return [self.status_json(s, host, me) for s in picked[:count]]

    def cursored_ids(self, ids, params):
        count = int(params.get("count") or 5000)
        cursor = int(params.get("cursor") or -1)
        start = 0 if cursor == -1 else cursor
        page = ids[start:start + count]
        following = start + count if start + count < len(ids) else 0
        return {"ids": page, "next_cursor": following, "next_cursor_str": str(following),
                "previous_cursor": -start if start else 0, "previous_cursor_str": str(-start if start else 0)}

    def find_list(self, params, me):
        if params.get("list_id"):
            lst = self.lists.get(int(params["list_id"]))
        else:
            owner = self.user_by_name(params.get("owner_screen_name") or me["screen_name"])
            lst = next((l for l in self.lists.values()
                        if l["owner"] == owner["id"] and l["slug"] == params.get("slug")), None)
        if lst is None:
            raise not_found()
        return lst


def multipart(content_type, body):
    """(name, filename, content type, bytes) for each part, up to the closing delimiter."""
    m = re.search(r'boundary="?([^";]+)"?', content_type or "")
    if not m:
        raise ApiError(400, 38, "multipart/form-data expected.")
    delimiter = b"--" + m.group(1).encode()
    parts = []
    for chunk in body.split(delimiter)[1:]:
        if chunk.startswith(b"--"):
            break
        head, _, data = chunk.partition(b"\r\n\r\n")
        head = head.decode("utf-8", "replace")
        name = re.search(r'name="([^"]*)"', head)
        filename = re.search(r'filename="([^"]*)"', head)
        ctype = re.search(r"Content-Type:\s*([^\r\n]+)", head, re.I)
        parts.append((name.group(1) if name else "", filename.group(1) if filename else None,
                      ctype.group(1).strip() if ctype else None, data[:-2] if data.endswith(b"\r\n") else data))
    return parts


ROUTES = []


def route(methods, pattern, auth="access"):
    def wrap(func):
        ROUTES.append((set(methods.split()), re.compile("^" + pattern + "$"), auth, func))
        return func
    return wrap


# --- sign-in ---------------------------------------------------------------------------------
@route("GET", r"/oauth/request_token", auth="consumer")
def request_token(svc, req, params, me, m):
    token, secret = "req-" + secrets.token_hex(10), secrets.token_hex(16)
    svc.request_tokens[token] = {"secret": secret, "user": None, "pin": None}
    return "text", "oauth_token=%s&oauth_token_secret=%s&oauth_callback_confirmed=true" % (token, secret)


@route("GET", r"/oauth/authorize", auth=None)
def authorize(svc, req, params, me, m):
    rt = svc.request_tokens.get(params.get("oauth_token", ""))
    if rt is None:
        raise ApiError(401, 89, "Invalid or expired token.")
    user = svc.user_by_name(params["screen_name"]) if params.get("screen_name") else svc.users[min(svc.users)]
    rt["user"], rt["pin"] = user["id"], "%07d" % secrets.randbelow(10 ** 7)
    return "html", ("<html><head><meta charset=\"utf-8\"><title>Authorize</title></head><body>"
                    "<p>@%s authorized the application.</p><p>PIN: <code id=\"oauth_pin\">%s</code></p>"
                    "</body></html>" % (user["screen_name"], rt["pin"]))


@route("GET", r"/oauth/access_token", auth="request")
def access_token(svc, req, params, me, m):
    rt = svc.request_tokens[params["oauth_token"]]
    if rt["pin"] is None or params.get("oauth_verifier") != rt["pin"]:
        raise ApiError(401, 89, "Invalid oauth_verifier.")
    del svc.request_tokens[params["oauth_token"]]
    user = svc.users[rt["user"]]
    token, secret = "%d-%s" % (user["id"], secrets.token_hex(10)), secrets.token_hex(16)
    svc.access_tokens[token] = {"secret": secret, "user": user["id"]}
    return "text", "oauth_token=%s&oauth_token_secret=%s&user_id=%d&screen_name=%s" % (
        token, secret, user["id"], user["screen_name"])


@route("GET", r"/1\.1/account/verify_credentials\.json")
def verify_credentials(svc, req, params, me, m):
    return svc.user_json(me, req.host)


@route("GET", r"/stub/profile_images/(\d+)\.png", auth=None)
def profile_image(svc, req, params, me, m):
    uid = int(m.group(1))
    if uid not in svc.users:
        raise not_found()
    digest = hashlib.md5(str(uid).encode()).digest()
    return "bytes", ("image/png", png(48, 48, digest[:3]))


# --- posting ---------------------------------------------------------------------------------
@route("POST", r"/1\.1/media/upload\.json")
def media_upload(svc, req, params, me, m):
    files = [p for p in multipart(req.headers.get("Content-Type"), req.body) if p[0] == "media"]
    if not files:
        raise ApiError(400, 38, "media parameter is missing.")
    mid = svc.add_media(files[0][3], files[0][2])
    return {"media_id": mid, "media_id_string": str(mid), "size": len(files[0][3]),
            "image": {"image_type": files[0][2]}}


def sensitive_flag(value):
    return {"t": True, "true": True, "f": False, "false": False}.get((value or "").lower())


@route("POST", r"/1\.1/statuses/update\.json")
def update(svc, req, params, me, m):
    media = [int(x) for x in params.get("media_ids", "").split(",") if x]
    s = svc.new_status(me, params.get("status", ""), params.get("in_reply_to_status_id"), media,
                       sensitive_flag(params.get("possibly_sensitive")))
    return svc.status_json(s, req.host, me)


@route("POST", r"/1\.1/statuses/update_with_media\.json")
def update_with_media(svc, req, params, me, m):
    parts = multipart(req.headers.get("Content-Type"), req.body)
    fields = {p[0]: p[3].decode("utf-8") for p in parts if p[1] is None}
    media = [svc.add_media(p[3], p[2]) for p in parts if p[0] == "media[]"]
    if not media:
        raise ApiError(400, 38, "media parameter is missing.")
    s = svc.new_status(me, fields.get("status", ""), fields.get("in_reply_to_status_id"), media,
                       sensitive_flag(fields.get("possibly_sensitive")))
    return svc.status_json(s, req.host, me)


@route("GET", r"/stub/media/(\d+)", auth=None)
def media_file(svc, req, params, me, m):
    item = svc.media.get(int(m.group(1)))
    if item is None:
        raise not_found()
    return "bytes", (item[1], item[0])


@route("POST", r"/1\.1/direct_messages/new\.json")
def dm_new(svc, req, params, me, m):
    recipient = svc.user_from(params, None)
    if recipient is None or not params.get("text"):
        raise ApiError(403, 38, "Recipient and text are required.")
    msg = {"id": next(IDS), "time": time.time(), "sender": me["id"], "recipient": recipient["id"], "text": params["text"]}
    svc.messages[msg["id"]] = msg
    return svc.message_json(msg, req.host)


@route("GET", r"/1\.1/direct_messages\.json")
def dm_received(svc, req, params, me, m):
    return [svc.message_json(x, req.host) for x in sorted(svc.messages.values(), key=lambda x: -x["id"])
            if x["recipient"] == me["id"]][:int(params.get("count") or 20)]


@route("GET", r"/1\.1/direct_messages/sent\.json")
def dm_sent(svc, req, params, me, m):
    return [svc.message_json(x, req.host) for x in sorted(svc.messages.values(), key=lambda x: -x["id"])
            if x["sender"] == me["id"]][:int(params.get("count") or 20)]


@route("POST", r"/1\.1/direct_messages/destroy\.json")
def dm_destroy(svc, req, params, me, m):
    msg = svc.messages.get(int(params.get("id") or 0))
    if msg is None or me["id"] not in (msg["sender"], msg["recipient"]):
        raise not_found()
    del svc.messages[msg["id"]]
    return svc.message_json(msg, req.host)


# --- the client library's actions ------------------------------------------------------------
@route("GET", r"/1\.1/statuses/show/(\d+)\.json")
def show(svc, req, params, me, m):
    return svc.status_json(svc.status(m.group(1)), req.host, me)


@route("POST", r"/1\.1/statuses/retweet/(\d+)\.json")
def retweet(svc, req, params, me, m):
    original = svc.status(m.group(1))
    if original["retweet_of"] is not None:
        original = svc.statuses[original["retweet_of"]]
    s = svc.new_status(me, "RT @%s: %s" % (svc.users[original["user"]]["screen_name"], original["text"]),
                       retweet_of=original["id"])
    return svc.status_json(s, req.host, me)


@route("POST", r"/1\.1/statuses/destroy/(\d+)\.json")
def destroy(svc, req, params, me, m):
    s = svc.status(m.group(1))
    if s["user"] != me["id"]:
        raise ApiError(403, 183, "You may not delete another user's status.")
    out = svc.status_json(s, req.host, me)
    del svc.statuses[s["id"]]
    for rid in [r["id"] for r in svc.statuses.values() if r["retweet_of"] == s["id"]]:
        del svc.statuses[rid]
    return out


@route("POST", r"/1\.1/favorites/(create|destroy)\.json")
def favorite(svc, req, params, me, m):
    s = svc.status(params.get("id") or 0)
    if m.group(1) == "create":
        me["favorites"].add(s["id"])
    else:
        me["favorites"].discard(s["id"])
    return svc.status_json(s, req.host, me)


@route("GET", r"/1\.1/favorites/list\.json")
def favorites_list(svc, req, params, me, m):
    owner = svc.user_from(params, me)
    return svc.timeline([svc.statuses[i] for i in owner["favorites"] if i in svc.statuses], params, req.host, me)


@route("POST", r"/1\.1/friendships/(create|destroy)\.json")
def friendship(svc, req, params, me, m):
    target = svc.user_from(params, None)
    if target is None:
        raise not_found("User not found.")
    if m.group(1) == "create" and target["id"] not in me["friends"]:
        me["friends"].append(target["id"])
        target["followers"].append(me["id"])
    elif m.group(1) == "destroy" and target["id"] in me["friends"]:
        me["friends"].remove(target["id"])
        target["followers"].remove(me["id"])
    return svc.user_json(target, req.host)


@route("GET", r"/1\.1/statuses/retweets_of_me\.json")
def retweets_of_me(svc, req, params, me, m):
    retweeted = {s["retweet_of"] for s in svc.statuses.values() if s["retweet_of"] is not None and s["user"] != me["id"]}
    return svc.timeline([svc.statuses[i] for i in retweeted if i in svc.statuses and svc.statuses[i]["user"] == me["id"]],
                        params, req.host, me)


@route("GET", r"/1\.1/users/show\.json")
def users_show(svc, req, params, me, m):
    return svc.user_json(svc.user_from(params, me), req.host)


@route("GET", r"/1\.1/blocks/ids\.json")
def blocks_ids(svc, req, params, me, m):
    return svc.cursored_ids(sorted(me["blocks"]), params)


@route("GET", r"/1\.1/friendships/no_retweets/ids\.json")
def no_retweets_ids(svc, req, params, me, m):
    """The stand-in keeps no retweet switch-offs: an empty array, as the service gives."""
    return []


@route("GET", r"/1\.1/friendships/(incoming|outgoing)\.json")
def follow_requests(svc, req, params, me, m):
    """The stand-in's accounts are not protected, so there are no follow requests."""
    return svc.cursored_ids([], params)


@route("GET", r"/1\.1/(friends|followers)/ids\.json")
def relation_ids(svc, req, params, me, m):
    return svc.cursored_ids(svc.user_from(params, me)[m.group(1)], params)


@route("GET POST", r"/1\.1/users/lookup\.json")
def users_lookup(svc, req, params, me, m):
    found = []
    for uid in filter(None, params.get("user_id", "").split(",")):
        if int(uid) in svc.users:
            found.append(svc.users[int(uid)])
    for name in filter(None, params.get("screen_name", "").split(",")):
        try:
            found.append(svc.user_by_name(name))
        except ApiError:
            pass
    if not found:
        raise ApiError(404, 17, "No user matches for specified terms.")
    return [svc.user_json(u, req.host) for u in found]


@route("POST", r"/1\.1/blocks/create\.json")
@route("POST", r"/1\.1/users/report_spam\.json")
def block(svc, req, params, me, m):
    """A spam report blocks the user as well, as the service does."""
    target = svc.user_from(params, None)
    if target is None:
        raise not_found("User not found.")
    me["blocks"].add(target["id"])
    if target["id"] in me["friends"]:
        me["friends"].remove(target["id"])
        target["followers"].remove(me["id"])
    return svc.user_json(target, req.host)


@route("POST", r"/1\.1/lists/create\.json")
def list_create(svc, req, params, me, m):
    name = params.get("name", "")
    if not name:
        raise ApiError(403, 38, "name parameter is missing.")
    lst = {"id": next(IDS), "name": name, "slug": re.sub(r"[^a-z0-9_-]+", "-", name.lower()),
           "mode": params.get("mode", "public"), "description": params.get("description", ""),
           "owner": me["id"], "members": []}
    svc.lists[lst["id"]] = lst
    return svc.list_json(lst, req.host)


def owned_list(svc, params, me):
    lst = svc.find_list(params, me)
    if lst["owner"] != me["id"]:
        raise ApiError(403, 220, "Your credentials do not allow access to this resource.")
    return lst


@route("POST", r"/1\.1/lists/members/(create|destroy)\.json")
def list_members(svc, req, params, me, m):
    lst = owned_list(svc, params, me)
    target = svc.user_by_name(params.get("screen_name", ""))
    if m.group(1) == "create" and target["id"] not in lst["members"]:
        lst["members"].append(target["id"])
    elif m.group(1) == "destroy":
        if target["id"] not in lst["members"]:
            raise not_found("The user is not a member of this list.")
        lst["members"].remove(target["id"])
    return svc.list_json(lst, req.host)


@route("POST", r"/1\.1/lists/update\.json")
def list_update(svc, req, params, me, m):
    lst = owned_list(svc, params, me)
    for key in ("mode", "description"):
        if key in params:
            lst[key] = params[key]
    return svc.list_json(lst, req.host)


@route("POST", r"/1\.1/lists/destroy\.json")
def list_destroy(svc, req, params, me, m):
    lst = owned_list(svc, params, me)
    del svc.lists[lst["id"]]
    return svc.list_json(lst, req.host)


@route("GET", r"/1\.1/lists/list\.json")
def list_list(svc, req, params, me, m):
    owner = svc.user_from(params, me)
    return [svc.list_json(l, req.host) for l in svc.lists.values() if l["owner"] == owner["id"]]


@route("GET", r"/1\.1/lists/subscriptions\.json")
def list_subscriptions(svc, req, params, me, m):
    """The stand-in has no subscriptions: an empty cursored list."""
    return {"lists": [], "next_cursor": 0, "next_cursor_str": "0", "previous_cursor": 0, "previous_cursor_str": "0"}


@route("GET", r"/1\.1/lists/statuses\.json")
def list_statuses(svc, req, params, me, m):
    lst = svc.find_list(params, me)
    return svc.timeline([s for s in svc.statuses.values() if s["user"] in lst["members"]], params, req.host, me)


@route("GET", r"/1\.1/help/configuration\.json")
def configuration(svc, req, params, me, m):
    return {"characters_reserved_per_media": 24, "max_media_per_upload": 4, "photo_size_limit": 5 * 1024 * 1024,
            "short_url_length": 23, "short_url_length_https": 23,
            "non_username_paths": ["about", "account", "help", "i", "search", "settings", "signup", "tos"]}


@route("GET", r"/1\.1/statuses/(home|user|mentions)_timeline\.json")
def timelines(svc, req, params, me, m):
    kind = m.group(1)
    if kind == "home":
        picked = [s for s in svc.statuses.values() if s["user"] == me["id"] or s["user"] in me["friends"]]
    elif kind == "user":
        owner = svc.user_from(params, me)
        picked = [s for s in svc.statuses.values() if s["user"] == owner["id"]]
    else:
        mention = re.compile(r"@%s\b" % re.escape(me["screen_name"]), re.I)
        picked = [s for s in svc.statuses.values() if mention.search(s["text"])]
    return svc.timeline(picked, params, req.host, me)


@route("GET", r"/1\.1/search/tweets\.json")
def search(svc, req, params, me, m):
    started = time.time()
    q = params.get("q", "")
    count = int(params.get("count") or 15)
    hits = [s for s in svc.statuses.values() if q.lower() in s["text"].lower()]
    page = svc.timeline(hits, dict(params, count=str(count + 1)), req.host, me)
    meta = {"query": enc(q), "count": count, "max_id": page[0]["id"] if page else 0,
            "since_id": int(params.get("since_id") or 0),
            "refresh_url": "?since_id=%d&q=%s&include_entities=1" % (page[0]["id"] if page else 0, enc(q))}
    meta["max_id_str"], meta["since_id_str"] = str(meta["max_id"]), str(meta["since_id"])
    if len(page) > count:
        page = page[:count]
        meta["next_results"] = "?max_id=%d&q=%s&count=%d&include_entities=1" % (page[-1]["id"] - 1, enc(q), count)
    meta["completed_in"] = round(time.time() - started, 3)
    return {"statuses": page, "search_metadata": meta}


# --- HTTP ------------------------------------------------------------------------------------
class Handler(BaseHTTPRequestHandler):
    server_version = "TwitterStandIn/1.0"

    def log_message(self, fmt, *args):
        if self.server.verbose:
            super().log_message(fmt, *args)

    def handle_request(self):
        svc = self.server.service
        self.extra_headers = []
        self.host = (self.headers.get("Host") or "api.twitter.com").split(":")[0].lower()
        target = urlsplit(self.path)
        length = int(self.headers.get("Content-Length") or 0)
        self.body = self.rfile.read(length) if length else b""
        pairs = parse_qsl(target.query, keep_blank_values=True)
        params = dict(pairs)
        try:
            method = self.command.upper()
            for methods, pattern, auth, func in ROUTES:
                m = pattern.match(target.path)
                if m and method in methods:
                    break
            else:
                raise not_found()
            with LOCK:
                me = self.authenticate(svc, method, target.path, pairs, params, auth)
                if method == "GET" and auth == "access":
                    self.extra_headers = svc.rate_limit(params["oauth_token"], re.sub(r"\d+", ":id", target.path))
                result = func(svc, self, params, me, m)
            if isinstance(result, tuple) and result[0] == "bytes":
                self.send(200, result[1][0], result[1][1])
            elif isinstance(result, tuple):
                self.send(200, "text/html; charset=utf-8" if result[0] == "html" else "text/plain; charset=utf-8",
                          result[1].encode())
            else:
                self.send(200, "application/json; charset=utf-8", compact(result).encode())
        except ValueError:
            self.send(400, "application/json; charset=utf-8",
                      compact({"errors": [{"code": 44, "message": "A parameter is invalid."}]}).encode())
        except ApiError as e:
            self.send(e.status, "application/json; charset=utf-8",
                      compact({"errors": [{"code": e.code, "message": e.message}]}).encode())

    do_GET = do_get = do_POST = do_post = handle_request

    def authenticate(self, svc, method, path, pairs, params, auth):
        """Checks the signature; answers the account of an access token, or None."""
        if auth is None:
            return None
        unauthorized = ApiError(401, 32, "Could not authenticate you.")
        consumer_secret = svc.consumers.get(params.get("oauth_consumer_key"))
        if consumer_secret is None or "oauth_signature" not in params:
            raise unauthorized
        token = params.get("oauth_token")
        if auth == "consumer":
            token_secret, account = "", None
        elif auth == "request":
            rt = svc.request_tokens.get(token)
            if rt is None:
                raise unauthorized
            token_secret, account = rt["secret"], None
        else:
            at = svc.access_tokens.get(token)
            if at is None:
                raise unauthorized
            token_secret, account = at["secret"], svc.users[at["user"]]
        # The program adds oauth_verifier after it has signed the access-token request.
        signed = sorted((enc(k), enc(v)) for k, v in pairs if k not in ("oauth_signature", "oauth_verifier"))
        base = "&".join([method, enc("https://%s%s" % (self.host, path)), enc("&".join("%s=%s" % kv for kv in signed))])
        key = "%s&%s" % (enc(consumer_secret), enc(token_secret))
        expected = base64.b64encode(hmac.new(key.encode(), base.encode(), hashlib.sha1).digest()).decode()
        if not hmac.compare_digest(expected, params["oauth_signature"]):
            raise unauthorized
        return account

    def send(self, status, content_type, data):
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.send_header("Date", formatdate(usegmt=True))
        for name, value in self.extra_headers:
            self.send_header(name, value)
        self.end_headers()
        self.wfile.write(data)


def main():
    parser = argparse.ArgumentParser(description=__doc__.split("\n")[0])
    parser.add_argument("--bind", default="127.0.0.1")
    parser.add_argument("--port", type=int, default=443)
    parser.add_argument("--cert", required=True)
    parser.add_argument("--key", required=True)
    parser.add_argument("--consumer-key", required=True)
    parser.add_argument("--consumer-secret", required=True)
    parser.add_argument("--accounts", default="poittweet_user,alice,bob", help="screen names, comma-separated")
    parser.add_argument("--verbose", action="store_true")
    args = parser.parse_args()

    server = ThreadingHTTPServer((args.bind, args.port), Handler)
    server.service = Service(args.consumer_key, args.consumer_secret, [a for a in args.accounts.split(",") if a])
    server.verbose = args.verbose
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(args.cert, args.key)
    server.socket = context.wrap_socket(server.socket, server_side=True)
    print("twitter stand-in on https://%s:%d" % (args.bind, args.port), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
