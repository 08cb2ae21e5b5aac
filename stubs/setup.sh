#!/usr/bin/env bash
# Makes this machine send the program's requests for api.twitter.com and upload.twitter.com to the
# stand-in (stubs/twitter_stub.py), and starts it on loopback port 443 unless it runs already.
# Needs root. Idempotent: the test CA and the server certificate are made once, outside the
# repository, and never committed.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
state=${TWITTER_STUB_DIR:-/var/lib/twitter-stub}
accounts=${TWITTER_STUB_ACCOUNTS:-poittweet_user,alice,bob}
hosts="api.twitter.com upload.twitter.com"
mkdir -p "$state"

if [ ! -s "$state/server.crt" ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=Twitter stand-in test CA" \
        -keyout "$state/ca.key" -out "$state/ca.crt" 2>/dev/null
    openssl req -newkey rsa:2048 -nodes -subj "/CN=api.twitter.com" \
        -keyout "$state/server.key" -out "$state/server.csr" 2>/dev/null
    printf 'subjectAltName=DNS:api.twitter.com,DNS:upload.twitter.com\n' > "$state/san.ext"
    openssl x509 -req -days 3650 -in "$state/server.csr" -CA "$state/ca.crt" -CAkey "$state/ca.key" \
        -CAcreateserial -extfile "$state/san.ext" -out "$state/server.crt" 2>/dev/null
fi
# update-ca-certificates also refreshes Mono's store (ca-certificates-mono).
if ! cmp -s "$state/ca.crt" /usr/local/share/ca-certificates/twitter-stand-in.crt; then
    cp "$state/ca.crt" /usr/local/share/ca-certificates/twitter-stand-in.crt
    update-ca-certificates > /dev/null
fi
grep -q "api.twitter.com" /etc/hosts || echo "127.0.0.1 $hosts" >> /etc/hosts

# The consumer key and secret are the ones the program ships with.
source=$here/../src/ImageUploader/TwitterUtility.cs
key=$(sed -n 's/.*ClientToken = "\(.*\)";/\1/p' "$source")
secret=$(sed -n 's/.*ClientTokenSecret = "\(.*\)";/\1/p' "$source")

# A stand-in that is already running keeps its state (signed-in tokens, posts).
if [ -s "$state/stub.pid" ] && kill -0 "$(cat "$state/stub.pid")" 2>/dev/null; then
    exit 0
fi
nohup python3 "$here/twitter_stub.py" --cert "$state/server.crt" --key "$state/server.key" \
    --consumer-key "$key" --consumer-secret "$secret" --accounts "$accounts" > "$state/stub.log" 2>&1 &
echo $! > "$state/stub.pid"
for _ in $(seq 50); do
    if grep -q "stand-in on" "$state/stub.log"; then
        exit 0
    fi
    sleep 0.2
done
cat "$state/stub.log" >&2
exit 1
