/*
 * Declares the feed records kept in MongoDB: categories, sources, feed addresses per source
 * (SourceDetail) and the posts read from those feeds. Each class has the driver's ObjectId key in
 * _id and its own integer number beside it. SourceDetail and FeedPost refer to a Source and a
 * Category by these integer numbers, not by _id. The SelectListItem lists marked BsonIgnore are
 * not written to the stored document and are not read back from it.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;

namespace DataMongo.Entities
{
    public class Category
    {
        /// <summary>
        /// The driver gives an ObjectId key its ObjectId generator, so
        /// RepositoryBaseMongo.InsertOrUpdate inserts an entity whose _id is still empty as a new
        /// document with a fresh id.
        /// </summary>
        public ObjectId _id { get; set; }
        public int CategoryId { get; set; }
        public string ShortDescription { get; set; }
        public string Tag { get; set; }
        public bool IsActive { get; set; }
        [BsonIgnore]
        public List<SelectListItem> CategoryList { get; set; }
    }

    public class Source
    {
        public ObjectId _id { get; set; }
        public int SourceId { get; set; }
        public string ShortDescription { get; set; }
        public bool IsActive { get; set; }
    }

    public class SourceDetail
    {
        public ObjectId _id { get; set; }
        public int SourceDetailId { get; set; }
        public int SourceId { get; set; }
        public int CategoryId { get; set; }
        public string FeedURL { get; set; }
        public bool IsActive { get; set; }
        [BsonIgnore]
        public List<SelectListItem> CategoryList { get; set; }
        [BsonIgnore]
        public List<SelectListItem> SourceList { get; set; }
    }

    public class FeedPost
    {
        public ObjectId _id { get; set; }
        public int FeedPostId { get; set; }
        public string Title { get; set; }
        public string ShortDescription { get; set; }
        public string FullDescription { get; set; }
        public int SourceId { get; set; }
        public int CategoryId { get; set; }
        public DateTime PublishDate { get; set; }
        public string SourceLink { get; set; }
        public string ImageURL1 { get; set; }
        public string ImageURL2 { get; set; }
        public bool IsActive { get; set; }
        public bool IsUpcoming { get; set; }
        [BsonIgnore]
        public List<SelectListItem> CategoryList { get; set; }
        [BsonIgnore]
        public List<SelectListItem> SourceList { get; set; }
    }
}
