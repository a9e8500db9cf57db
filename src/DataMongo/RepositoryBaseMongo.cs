using System.Collections.Generic;
using System.Configuration;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Driver;

namespace DataMongo
{
    /// <summary>
    /// Works on one collection of the database named by the "MongoDB" connection string
    /// (a mongodb:// URL that ends with the database name).
    /// </summary>
    public class RepositoryBaseMongo
    {
        private static IMongoDatabase database;
        private readonly string collectionName;

        public RepositoryBaseMongo(string collectionName)
        {
            this.collectionName = collectionName;
        }

        private static IMongoDatabase Database
        {
            get
            {
                if (database == null)
                {
                    var url = new MongoUrl(ConfigurationManager.ConnectionStrings["MongoDB"].ConnectionString);
                    database = new MongoClient(url).GetDatabase(url.DatabaseName);
                }
                return database;
            }
        }

        private IMongoCollection<T> Collection<T>()
        {
            return Database.GetCollection<T>(collectionName);
        }

        public List<T> GetAll<T>()
        {
            return Collection<T>().Find(new BsonDocument()).ToList();
        }

        /// <summary>
        /// An entity whose id is empty is inserted and gets a new id; any other replaces the
        /// document with its id, or is inserted under it.
        /// </summary>
        public void InsertOrUpdate<T>(T entity)
        {
            var idMap = BsonClassMap.LookupClassMap(typeof(T)).IdMemberMap;
            var id = idMap.Getter(entity);
            if (idMap.IdGenerator != null && idMap.IdGenerator.IsEmpty(id))
            {
                Collection<T>().InsertOne(entity);
                return;
            }
            var filter = new BsonDocument("_id", BsonValue.Create(id));
            Collection<T>().ReplaceOne(filter, entity, new ReplaceOptions { IsUpsert = true });
        }

        public void Delete<T>(BsonValue id)
        {
            Collection<BsonDocument>().DeleteOne(new BsonDocument("_id", id));
        }
    }
}
