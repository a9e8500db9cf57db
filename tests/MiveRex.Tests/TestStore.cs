/*
 * Reads every document as a BsonDocument, so any stored shape fits, then deletes each one by its
 * _id. Tests call this before seeding, so the ids and counts they assert hold.
 */
using DataMongo;
using MongoDB.Bson;

namespace MiveRex.Tests
{
    public static class TestStore
    {
        /// <summary>Empties the named collections through the data library.</summary>
        public static void Clear(params string[] collections)
        {
            foreach (var name in collections)
            {
                var repo = new RepositoryBaseMongo(name);
                foreach (var document in repo.GetAll<BsonDocument>())
                    repo.Delete<BsonDocument>(document["_id"]);
            }
        }
    }
}
