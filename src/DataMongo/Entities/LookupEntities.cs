/*
 * Declares the lookup lists the site keeps in MongoDB. Each class pairs the driver's ObjectId key
 * in _id with its own integer number, and all but Users add a text (Title in Country, Description
 * elsewhere). Some also carry an active flag. Some carry a drop-down list that BsonIgnore keeps
 * out of the stored document. State refers to a country by an integer field, not by _id. Users is
 * the exception: it has no ObjectId, because its integer UserId is the document key.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;

namespace DataMongo.Entities
{
    public class Industries
    {
        /// <summary>
        /// An empty ObjectId here makes RepositoryBaseMongo.InsertOrUpdate insert the entity with a
        /// new id. A set ObjectId makes it replace the document with that id, or insert one under
        /// it.
        /// </summary>
        public ObjectId _id { get; set; }
        public int IndustriesId { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// BsonIgnore works in both directions. The list is never stored, and it stays null on
        /// every Industries read back from the database.
        /// </summary>
        [BsonIgnore]
        public List<SelectListItem> IndustriesList { get; set; }
    }

    public class Country
    {
        public ObjectId _id { get; set; }
        public int CountryID { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// The driver stores this under the element name isActive, with a lower-case i. Classes
        /// such as Industries and Occupation use IsActive, and in a stored document the two
        /// spellings are different fields.
        /// </summary>
        public bool isActive { get; set; }
        [BsonIgnore]
        public List<SelectListItem> CountryList { get; set; }
    }

    public class State
    {
        public ObjectId _id { get; set; }
        public int StateId { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Holds the number of a Country, which that class stores in CountryID (capital D).
        /// </summary>
        public int CountryId { get; set; }
        public bool isActive { get; set; }
        [BsonIgnore]
        public List<SelectListItem> StateList { get; set; }
    }

    public class Occupation
    {
        public ObjectId _id { get; set; }
        public int OccupationId { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
        [BsonIgnore]
        public List<SelectListItem> OccupationList { get; set; }
    }

    public class EmailTemplate
    {
        public ObjectId _id { get; set; }
        public int EmailId { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
        [BsonIgnore]
        public List<SelectListItem> EmailTemplateList { get; set; }
    }

    public class Tags
    {
        public ObjectId _id { get; set; }
        public int TagId { get; set; }
        public string Description { get; set; }
    }

    public class ProductServiceCategory
    {
        public ObjectId _id { get; set; }
        public int ProductServiceCategoryId { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
    }

    public class Ethnicity
    {
        public ObjectId _id { get; set; }
        public int EthnicityId { get; set; }
        public string Description { get; set; }
    }

    public class BodyType
    {
        public ObjectId _id { get; set; }
        public int BodyTypeId { get; set; }
        public string Description { get; set; }
    }

    public class EyeColor
    {
        public ObjectId _id { get; set; }
        public int EyeColorId { get; set; }
        public string Description { get; set; }
    }

    public class Religion
    {
        public ObjectId _id { get; set; }
        public int ReligionId { get; set; }
        public string Description { get; set; }
    }

    public class SmokingHabits
    {
        public ObjectId _id { get; set; }
        public int SmokingHabitsId { get; set; }
        public string Description { get; set; }
    }

    public class CurrentlyLivingWith
    {
        public ObjectId _id { get; set; }
        public int CurrentlyLivingWithId { get; set; }
        public string Description { get; set; }
    }

    public class DrinkingHabits
    {
        public ObjectId _id { get; set; }
        public int DrinkingHabitsId { get; set; }
        public string Description { get; set; }
    }

    public class JobCategory
    {
        public ObjectId _id { get; set; }
        public int JobCategoryId { get; set; }
        public string Description { get; set; }
        public bool isActive { get; set; }
    }

    public class JobFunction
    {
        public ObjectId _id { get; set; }
        public int JobFunctionId { get; set; }
        public string Description { get; set; }
        public int CategoryId { get; set; }
        public bool isActive { get; set; }
        [BsonIgnore]
        public List<SelectListItem> JobFunctionList { get; set; }
    }

    public class Personality
    {
        public ObjectId _id { get; set; }
        public int PersonalityId { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// A site user; its UserId is the document id.
    /// </summary>
    public class Users
    {
        /// <summary>
        /// BsonId makes this integer the stored _id itself, so Users documents carry no ObjectId.
        /// </summary>
        [BsonId]
        public int UserId { get; set; }
        public DateTime BirthDay { get; set; }
    }
}
