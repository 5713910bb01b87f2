#!/usr/bin/env python3
"""Stand-in for the modpack checksum service, on 127.0.0.1.

It hashes (SHA-1) the genuine modpack files found under the folders given with --genuine and
answers each POST whose form field "hashes" is a JSON list of hashes: header ResponseStatus: OK
and a JSON list of {status, filename, hash} in the order of the posted hashes. A request it cannot
read, or with more hashes than --max-files, gets ResponseStatus: error and {error, error_msg}.
"""
import argparse, hashlib, http.server, json, os, urllib.parse


def genuine_files(folders):
    hashes = {}
    for folder in folders:
        for top, _dirs, files in os.walk(folder):
            for name in files:
                with open(os.path.join(top, name), "rb") as f:
                    hashes[hashlib.sha1(f.read()).hexdigest().upper()] = name
    return hashes


class Handler(http.server.BaseHTTPRequestHandler):
    genuine = {}
    max_files = 10

    def log_message(self, *args):
        pass  # no request log: the service may outlive the terminal that started it

    def do_POST(self):
        try:
            body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
            hashes = json.loads(urllib.parse.parse_qs(body, strict_parsing=True)["hashes"][0])
            if not isinstance(hashes, list) or not all(isinstance(h, str) for h in hashes):
                raise ValueError("hashes must be a list of strings")
            if len(hashes) > self.max_files:
                raise ValueError("more than %d files" % self.max_files)
            answer, status = [], "OK"
            for h in hashes:
                name = self.genuine.get(h.upper())
                answer.append({"status": name is not None, "filename": name or "", "hash": h})
        except (KeyError, ValueError) as error:
            answer, status = {"error": True, "error_msg": "The request could not be read: %s" % error}, "error"
        data = json.dumps(answer).encode("utf-8")
        self.send_response(200)
        self.send_header("ResponseStatus", status)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=8765)
    parser.add_argument("--genuine", action="append", default=[])
    parser.add_argument("--max-files", type=int, default=10)
    args = parser.parse_args()
    Handler.max_files = args.max_files
    Handler.genuine = genuine_files(args.genuine)
    http.server.ThreadingHTTPServer(("127.0.0.1", args.port), Handler).serve_forever()


if __name__ == "__main__":
    main()
