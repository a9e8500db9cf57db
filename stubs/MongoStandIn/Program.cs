// Stand-in for a MongoDB server: no MongoDB server can be had on these machines, so the site's
// real MongoDB driver talks to this small server instead. It listens on 127.0.0.1 at the port
// given as its first argument and speaks the part of the wire protocol the driver uses: the
// handshake over OP_QUERY and OP_MSG (no sessions advertised), ping, buildInfo, find (empty filter
// or top-level equality), insert, update (replacement, with upsert), delete, getMore, killCursors
// and endSessions. Documents live in memory, per database and collection, in insertion order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization;

class Program
{
    const int OpReply = 1, OpQuery = 2004, OpMsg = 2013;
    static readonly Dictionary<string, List<BsonDocument>> Collections = new();
    static readonly Dictionary<long, (string Ns, Queue<BsonDocument> Remaining)> Cursors = new();
    static readonly object Gate = new();
    static int requestIds;
    static long cursorIds;

    static void Main(string[] args)
    {
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("MongoDB stand-in listening on 127.0.0.1:" + args[0]);
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (var stream = client.GetStream())
        {
            try
            {
                while (true)
                {
                    var header = ReadExactly(stream, 16);
                    if (header == null) return;
                    int length = BitConverter.ToInt32(header, 0), requestId = BitConverter.ToInt32(header, 4);
                    int opCode = BitConverter.ToInt32(header, 12);
                    var body = ReadExactly(stream, length - 16);
                    if (opCode == OpQuery) ReplyToQuery(stream, requestId, body);
                    else if (opCode == OpMsg) ReplyToMsg(stream, requestId, body);
                    else return;
                }
            }
            catch (IOException) { }
        }
    }

    static byte[] ReadExactly(Stream stream, int count)
    {
        var buffer = new byte[count];
        for (int read = 0, n; read < count; read += n)
            if ((n = stream.Read(buffer, read, count - read)) == 0) return null;
        return buffer;
    }

    // OP_QUERY: flags, full collection name, skip, return count, then the command document.
    static void ReplyToQuery(Stream stream, int requestId, byte[] body)
    {
        int nameEnd = Array.IndexOf(body, (byte)0, 4);
        string ns = System.Text.Encoding.UTF8.GetString(body, 4, nameEnd - 4);
        var command = ReadDocument(body, nameEnd + 9, out _);
        if (command.Contains("$query")) command = command["$query"].AsBsonDocument;
        var reply = Run(ns.Substring(0, ns.IndexOf('.')), command).ToBson();
        var message = new MemoryStream();
        var writer = new BinaryWriter(message);
        writer.Write(36 + reply.Length); writer.Write(Interlocked.Increment(ref requestIds));
        writer.Write(requestId); writer.Write(OpReply);
        writer.Write(0); writer.Write(0L); writer.Write(0); writer.Write(1);
        writer.Write(reply);
        stream.Write(message.ToArray());
    }

    // OP_MSG: flag bits, then sections: kind 0 is the command, kind 1 a named document sequence.
    static void ReplyToMsg(Stream stream, int requestId, byte[] body)
    {
        uint flags = BitConverter.ToUInt32(body, 0);
        int end = (flags & 1) != 0 ? body.Length - 4 : body.Length;
        BsonDocument command = null;
        var sequences = new List<(string, BsonArray)>();
        for (int at = 4; at < end;)
        {
            if (body[at++] == 0) { command = ReadDocument(body, at, out int size); at += size; continue; }
            int sectionEnd = at + BitConverter.ToInt32(body, at);
            int nameEnd = Array.IndexOf(body, (byte)0, at + 4);
            var documents = new BsonArray();
            for (int doc = nameEnd + 1; doc < sectionEnd;)
            {
                documents.Add(ReadDocument(body, doc, out int size));
                doc += size;
            }
            sequences.Add((System.Text.Encoding.UTF8.GetString(body, at + 4, nameEnd - at - 4), documents));
            at = sectionEnd;
        }
        foreach (var (name, documents) in sequences) command[name] = documents;
        var reply = Run(command["$db"].AsString, command);
        if ((flags & 2) != 0) return; // moreToCome: the client wants no answer
        var bytes = reply.ToBson();
        var message = new MemoryStream();
        var writer = new BinaryWriter(message);
        writer.Write(21 + bytes.Length); writer.Write(Interlocked.Increment(ref requestIds));
        writer.Write(requestId); writer.Write(OpMsg);
        writer.Write(0); writer.Write((byte)0); writer.Write(bytes);
        stream.Write(message.ToArray());
    }

    static BsonDocument ReadDocument(byte[] buffer, int offset, out int size)
    {
        size = BitConverter.ToInt32(buffer, offset);
        using var reader = new BsonBinaryReader(new MemoryStream(buffer, offset, size));
        return BsonSerializer.Deserialize<BsonDocument>(reader);
    }

    static BsonDocument Run(string db, BsonDocument command)
    {
        string name = command.GetElement(0).Name;
        lock (Gate)
        {
            switch (name.ToLowerInvariant())
            {
                case "ismaster":
                case "hello":
                    return new BsonDocument { { "ismaster", true }, { "isWritablePrimary", true }, { "helloOk", true },
                        { "maxBsonObjectSize", 16 * 1024 * 1024 }, { "maxMessageSizeBytes", 48000000 },
                        { "maxWriteBatchSize", 100000 }, { "localTime", DateTime.UtcNow },
                        { "minWireVersion", 0 }, { "maxWireVersion", 13 }, { "readOnly", false }, { "ok", 1.0 } };
                case "ping":
                case "endsessions":
                    return Ok();
                case "buildinfo":
                    return Ok().Add("version", "5.0.0").Add("versionArray", new BsonArray { 5, 0, 0, 0 });
                case "find":
                    return Find(db, command);
                case "getmore":
                    return GetMore(command);
                case "killcursors":
                    foreach (var id in command["cursors"].AsBsonArray) Cursors.Remove(id.ToInt64());
                    // Every listed id is reported as killed, even one that was not open. MongoDB
                    // reports such ids under cursorsNotFound instead.
                    return Ok().Add("cursorsKilled", command["cursors"]);
                case "insert":
                    return Insert(db, command);
                case "update":
                    return Update(db, command);
                case "delete":
                    return Delete(db, command);
                default:
                    return Error(59, "CommandNotFound", "no such command: '" + name + "'");
            }
        }
    }

    static BsonDocument Ok() => new BsonDocument("ok", 1.0);

    static BsonDocument Error(int code, string codeName, string message) =>
        new BsonDocument { { "ok", 0.0 }, { "errmsg", message }, { "code", code }, { "codeName", codeName } };

    static List<BsonDocument> Collection(string db, BsonDocument command, string verb)
    {
        string ns = db + "." + command[verb].AsString;
        if (!Collections.TryGetValue(ns, out var documents)) Collections[ns] = documents = new List<BsonDocument>();
        return documents;
    }

    static bool Matches(BsonDocument document, BsonDocument filter) =>
        filter.All(e => document.TryGetValue(e.Name, out var value) && value.Equals(e.Value));

    static BsonDocument Find(string db, BsonDocument command)
    {
        var filter = command.GetValue("filter", new BsonDocument()).AsBsonDocument;
        // MongoDB also accepts query operators such as $gt and dotted field paths. This stub
        // rejects any $ name and compares each filter name only with a top-level field of exactly
        // that name.
        if (filter.Any(e => e.Name.StartsWith("$") || (e.Value is BsonDocument d && d.Names.Any(n => n.StartsWith("$")))))
            return Error(2, "BadValue", "the stand-in takes only top-level equality filters");
        var found = Collection(db, command, "find").Where(d => Matches(d, filter)).Select(d => d.DeepClone().AsBsonDocument);
        if (command.Contains("skip")) found = found.Skip(command["skip"].ToInt32());
        if (command.GetValue("limit", 0).ToInt32() > 0) found = found.Take(command["limit"].ToInt32());
        var rest = new Queue<BsonDocument>(found);
        // MongoDB applies any sort and projection in the find command. This stub ignores both and
        // returns whole documents in insertion order.
        return Batch(db + "." + command["find"].AsString, rest, command.GetValue("batchSize", 0).ToInt32(), "firstBatch", 0);
    }

    static BsonDocument GetMore(BsonDocument command)
    {
        long id = command["getMore"].ToInt64();
        if (!Cursors.TryGetValue(id, out var cursor)) return Error(43, "CursorNotFound", "cursor id " + id + " not found");
        Cursors.Remove(id);
        return Batch(cursor.Ns, cursor.Remaining, command.GetValue("batchSize", 0).ToInt32(), "nextBatch", id);
    }

    static BsonDocument Batch(string ns, Queue<BsonDocument> rest, int batchSize, string field, long id)
    {
        var batch = new BsonArray();
        while (rest.Count > 0 && (batchSize <= 0 || batch.Count < batchSize)) batch.Add(rest.Dequeue());
        if (rest.Count == 0) id = 0;
        else
        {
            if (id == 0) id = ++cursorIds;
            Cursors[id] = (ns, rest);
        }
        return Ok().Add("cursor", new BsonDocument { { field, batch }, { "id", id }, { "ns", ns } });
    }

    static BsonDocument Insert(string db, BsonDocument command)
    {
        var documents = Collection(db, command, "insert");
        var errors = new BsonArray();
        int n = 0, index = 0;
        // An ordered insert, MongoDB's default, stops at the first duplicate key. This stub
        // ignores the ordered option and goes on with the rest of the batch.
        foreach (BsonDocument document in command["documents"].AsBsonArray)
        {
            if (!document.Contains("_id")) document.InsertAt(0, new BsonElement("_id", ObjectId.GenerateNewId()));
            if (documents.Any(d => d["_id"].Equals(document["_id"])))
                errors.Add(new BsonDocument { { "index", index }, { "code", 11000 }, { "errmsg", "E11000 duplicate key error _id: " + document["_id"] } });
            else { documents.Add(document); n++; }
            index++;
        }
        var reply = Ok().Add("n", n);
        return errors.Count > 0 ? reply.Add("writeErrors", errors) : reply;
    }

    static BsonDocument Update(string db, BsonDocument command)
    {
        var documents = Collection(db, command, "update");
        int n = 0, modified = 0, index = 0;
        var upserted = new BsonArray();
        foreach (BsonDocument update in command["updates"].AsBsonArray)
        {
            var filter = update["q"].AsBsonDocument;
            var replacement = update["u"].AsBsonDocument;
            if (replacement.Names.Any(name => name.StartsWith("$")))
                return Error(9, "FailedToParse", "the stand-in takes only replacement updates");
            int at = documents.FindIndex(d => Matches(d, filter));
            if (at >= 0)
            {
                var id = documents[at]["_id"];
                replacement.Remove("_id");
                replacement.InsertAt(0, new BsonElement("_id", id));
                if (!documents[at].Equals(replacement)) modified++;
                documents[at] = replacement;
                n++;
            }
            else if (update.GetValue("upsert", false).ToBoolean())
            {
                if (!replacement.Contains("_id"))
                    replacement.InsertAt(0, new BsonElement("_id", filter.GetValue("_id", ObjectId.GenerateNewId())));
                documents.Add(replacement);
                upserted.Add(new BsonDocument { { "index", index }, { "_id", replacement["_id"] } });
                n++;
            }
            index++;
        }
        var reply = Ok().Add("n", n).Add("nModified", modified);
        return upserted.Count > 0 ? reply.Add("upserted", upserted) : reply;
    }

    static BsonDocument Delete(string db, BsonDocument command)
    {
        var documents = Collection(db, command, "delete");
        int n = 0;
        foreach (BsonDocument delete in command["deletes"].AsBsonArray)
        {
            var filter = delete["q"].AsBsonDocument;
            if (delete.GetValue("limit", 0).ToInt32() == 1)
            {
                int at = documents.FindIndex(d => Matches(d, filter));
                if (at >= 0) { documents.RemoveAt(at); n++; }
            }
            else n += documents.RemoveAll(d => Matches(d, filter));
        }
        return Ok().Add("n", n);
    }
}
