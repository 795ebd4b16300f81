#!/usr/bin/env python3
# Stand-in for the Snipplr XML-RPC web service: written from LanraFen's calls (Snipplr/SnipplrProvider.cs).
"""Snipplr stand-in server.

Usage: python3 snipplr_server.py --port PORT seed.json

State lives in memory; the starting users, snippets and favourites come from the JSON seed file.
The program reaches the server through its custom HTTP proxy setting (http://127.0.0.1:PORT), so
any request path is accepted, including the absolute form of a proxy request line
(POST http://host/path HTTP/1.1).

Methods: user.checkkey(key) -> 1/0; snippet.list(key) and snippet.favorites(key) -> array of
{id: "<number>", updated: {datetime: dateTime}}; snippet.get(id) -> {id, title, language, source
(HTML-escaped), tags, comment, snipplr_url}; snippet.post(key, title, code, tags, language) -> 1;
snippet.delete(key, id) -> 1 (own snippets only); snippet.unfavorite(key, id) -> 1 (favourites only);
test.touch(id, source[, language]) -> 1 (test hook, not used by the program: new source and
    language, newer "updated").

Seed file: {"users": [{"name": "alice", "key": "..."}, {"name": "bob"}],
            "snippets": [{"id": 101, "owner": "alice", "title": "...", "language": "csharp",
                          "source": "...", "tags": "a b", "comment": "...",
                          "updated": "2020-01-02T03:04:05"}],
            "favorites": {"alice": [201]}}
Users without a key own snippets but cannot call. A missing "updated" means the start time.

Faults: 2 = invalid API key, 3 = no such snippet, 4 = not allowed (not the owner / not a favourite).
"""
import argparse
import datetime
import html
import json
import sys
import threading
from socketserver import ThreadingMixIn
from xmlrpc.client import Fault
from xmlrpc.server import SimpleXMLRPCRequestHandler, SimpleXMLRPCServer

FAULT_INVALID_KEY = 2
FAULT_NO_SNIPPET = 3
FAULT_NOT_ALLOWED = 4

URL_FORMAT = "http://snipplr.com/view/%d"


def parse_time(text):
    return datetime.datetime.strptime(text, "%Y-%m-%dT%H:%M:%S")


class Store:
    """Users (api key -> name), snippets (id -> dict) and favourites (name -> set of ids)."""

    def __init__(self, seed):
        self.lock = threading.Lock()
        self.keys = {u["key"]: u["name"] for u in seed.get("users", []) if u.get("key")}
        self.snippets = {}
        for s in seed.get("snippets", []):
            self.snippets[int(s["id"])] = {
                "owner": s["owner"],
                "title": s.get("title", ""),
                "language": s.get("language", ""),
                "source": s.get("source", ""),
                "tags": s.get("tags", ""),
                "comment": s.get("comment", ""),
                "updated": parse_time(s["updated"]) if s.get("updated") else self.now(),
            }
        self.favorites = {name: set(int(i) for i in ids)
                          for name, ids in seed.get("favorites", {}).items()}

    @staticmethod
    def now():
        return datetime.datetime.now().replace(microsecond=0)

    def bump(self, snippet):
        """Newer than before even within one second, since the client compares with '>'."""
        snippet["updated"] = max(self.now(), snippet["updated"] + datetime.timedelta(seconds=1))

    def user(self, api_key):
        name = self.keys.get(api_key)
        if name is None:
            raise Fault(FAULT_INVALID_KEY, "Invalid API key")
        return name

    def snippet(self, snippet_id):
        s = self.snippets.get(int(snippet_id))
        if s is None:
            raise Fault(FAULT_NO_SNIPPET, "No snippet %s" % snippet_id)
        return s

    def listing(self, ids):
        return [{"id": str(i), "updated": {"datetime": self.snippets[i]["updated"]}}
                for i in sorted(ids) if i in self.snippets]

    # --- XML-RPC methods -------------------------------------------------------------------

    def checkkey(self, api_key):
        with self.lock:
            return 1 if api_key in self.keys else 0

    def list(self, api_key):
        with self.lock:
            name = self.user(api_key)
            return self.listing(i for i, s in self.snippets.items() if s["owner"] == name)

    def list_favorites(self, api_key):
        with self.lock:
            name = self.user(api_key)
            return self.listing(self.favorites.get(name, set()))

    def get(self, snippet_id):
        with self.lock:
            s = self.snippet(snippet_id)
            return {
                "id": str(int(snippet_id)),
                "title": s["title"],
                "language": s["language"],
                "source": html.escape(s["source"], quote=False),
                "tags": s["tags"],
                "comment": s["comment"],
                "snipplr_url": URL_FORMAT % int(snippet_id),
            }

    def post(self, api_key, title, code, tags, language):
        with self.lock:
            name = self.user(api_key)
            new_id = max(self.snippets, default=0) + 1
            self.snippets[new_id] = {"owner": name, "title": title, "language": language,
                                     "source": code, "tags": tags, "comment": "",
                                     "updated": self.now()}
            return 1

    def delete(self, api_key, snippet_id):
        with self.lock:
            name = self.user(api_key)
            s = self.snippet(snippet_id)
            if s["owner"] != name:
                raise Fault(FAULT_NOT_ALLOWED, "Snippet %s is not yours" % snippet_id)
            del self.snippets[int(snippet_id)]
            for ids in self.favorites.values():
                ids.discard(int(snippet_id))
            return 1

    def unfavorite(self, api_key, snippet_id):
        with self.lock:
            name = self.user(api_key)
            ids = self.favorites.get(name, set())
            if int(snippet_id) not in ids:
                raise Fault(FAULT_NOT_ALLOWED, "Snippet %s is not a favourite" % snippet_id)
            ids.discard(int(snippet_id))
            return 1

    def touch(self, snippet_id, source, language=None):
        """Test hook, not called by the program: changes a snippet's source (and language) and
        bumps it."""
        with self.lock:
            s = self.snippet(snippet_id)
            s["source"] = source
            if language:
                s["language"] = language
            self.bump(s)
            return 1


class Handler(SimpleXMLRPCRequestHandler):
    # Any path: a proxy request line carries the full URL of the real service.
    rpc_paths = ()
    # HTTP/1.1 gives keep-alive and the "100 Continue" answer to "Expect: 100-continue".
    protocol_version = "HTTP/1.1"

    def handle_expect_100(self):
        # The output is fully buffered (wbufsize = -1): push the interim answer out now, or the
        # client waits for it before sending the body.
        result = SimpleXMLRPCRequestHandler.handle_expect_100(self)
        self.wfile.flush()
        return result

    def log_message(self, format, *args):
        sys.stderr.write("%s\n" % (format % args))


class Server(ThreadingMixIn, SimpleXMLRPCServer):
    # One thread per connection, so an idle kept-alive connection blocks nobody.
    daemon_threads = True


def main():
    parser = argparse.ArgumentParser(description="Snipplr stand-in XML-RPC server")
    parser.add_argument("--port", type=int, default=0, help="0 picks a free port")
    parser.add_argument("seed", help="JSON file with users, snippets and favorites")
    args = parser.parse_args()

    with open(args.seed, encoding="utf-8") as f:
        store = Store(json.load(f))

    server = Server(("127.0.0.1", args.port), requestHandler=Handler, allow_none=False,
                    logRequests=True)
    server.register_function(store.checkkey, "user.checkkey")
    server.register_function(store.list, "snippet.list")
    server.register_function(store.list_favorites, "snippet.favorites")
    server.register_function(store.get, "snippet.get")
    server.register_function(store.post, "snippet.post")
    server.register_function(store.delete, "snippet.delete")
    server.register_function(store.unfavorite, "snippet.unfavorite")
    server.register_function(store.touch, "test.touch")

    print("listening on 127.0.0.1:%d" % server.server_address[1], flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
