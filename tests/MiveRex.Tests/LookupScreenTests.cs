/*
 * Tests the SuperAdminController list actions against the real store, reading results back through
 * RepositoryBaseMongo. Check does the work for every list: it works on the collection named after
 * the entity type, adds two entries, edits the second and deletes the first, asserting the stored
 * state after each step. Get and Make reach properties by name through reflection, so one helper
 * fits every entity type. The Users test follows the same pattern by hand, because its edit takes
 * the birthday as three strings.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using DataMongo;
using DataMongo.Entities;
using MiveRex.Controllers;
using Xunit;

namespace MiveRex.Tests
{
    /// <summary>
    /// Each lookup list through its add, edit and delete actions, read back from the store: new
    /// entries get the next running number, an edit keeps the document, a delete removes only
    /// its entry.
    /// </summary>
    public class LookupScreenTests
    {
        private readonly SuperAdminController c = new SuperAdminController();

        /// <summary>
        /// Reads a public property by name. A misspelt name makes GetProperty return null, and the
        /// call then throws NullReferenceException.
        /// </summary>
        private static object Get(object entity, string member)
        {
            return entity.GetType().GetProperty(member).GetValue(entity);
        }

        /// <summary>
        /// Takes name/value pairs, for example ("Description", "Second", "CountryId", 5), and sets
        /// each one on a new T. An odd count throws IndexOutOfRangeException at the last name. Each
        /// value must fit the property's type, so ints go to int properties.
        /// </summary>
        private static T Make<T>(params object[] members) where T : new()
        {
            var entity = new T();
            for (int i = 0; i < members.Length; i += 2)
                typeof(T).GetProperty((string)members[i]).SetValue(entity, members[i + 1]);
            return entity;
        }

        /// <summary>
        /// idName is the running-number property, textName is the text the actions save, and
        /// relation is an optional linked id that must survive the add.
        /// </summary>
        private static void Check<T>(string idName, string textName, Func<T, ActionResult> add, Func<T, ActionResult> edit,
            Func<int, ActionResult> delete, string relation = null) where T : new()
        {
            // The ids 1 and 2 asserted below assume that numbering starts again on an empty
            // collection, so the collection is emptied first.
            TestStore.Clear(typeof(T).Name);
            var repo = new RepositoryBaseMongo(typeof(T).Name);
            add(Make<T>(textName, "First"));
            add(relation == null ? Make<T>(textName, "Second") : Make<T>(textName, "Second", relation, 5));
            var stored = repo.GetAll<T>();
            // This assert also needs GetAll to return entries in the order they were added, which
            // is why stored[1] is the second entry.
            Assert.Equal(new object[] { 1, 2 }, stored.Select(x => Get(x, idName)));
            if (relation != null) Assert.Equal(5, Get(stored[1], relation));

            // The edited entity carries only the running number and the new text, with no _id, so
            // the action has to find the stored document by its number.
            edit(Make<T>(idName, 2, textName, "Renamed"));
            var edited = repo.GetAll<T>().Single(x => (int)Get(x, idName) == 2);
            // A matching _id shows that the edit changed the stored document instead of inserting
            // a new one.
            Assert.Equal(Get(stored[1], "_id"), Get(edited, "_id"));
            Assert.Equal("Renamed", Get(edited, textName));

            // Delete is called with the running number, not the _id, and entry 2 must remain
            // afterwards.
            delete(1);
            Assert.Equal(new object[] { 2 }, repo.GetAll<T>().Select(x => Get(x, idName)));
        }

        /// <summary>
        /// Each test names the entity's number and text properties and its three controller
        /// actions. State and JobFunction also pass a linked-id property, which is set to 5 on the
        /// second entry.
        /// </summary>
        [Fact] public void Industries() { Check<Industries>("IndustriesId", "Description", c.IndustriesAdd, c.IndustriesEdit, c.IndustriesDelete); }
        [Fact] public void Country() { Check<Country>("CountryID", "Title", c.Countryadd, c.CountryEdit, c.CountryDelete); }
        [Fact] public void State() { Check<State>("StateId", "Description", c.StateAdd, c.StateEdit, c.StateDelete, "CountryId"); }
        [Fact] public void Occupation() { Check<Occupation>("OccupationId", "Description", c.OccupationAdd, c.OccupationEdit, c.OccupationDelete); }
        [Fact] public void EmailTemplate() { Check<EmailTemplate>("EmailId", "Description", c.EmailTemplateAdd, c.EmailTemplateEdit, c.EmailTemplateDelete); }
        [Fact] public void Tags() { Check<Tags>("TagId", "Description", c.AddTags, c.EditTags, c.DeleteTags); }
        [Fact] public void ProductServiceCategory() { Check<ProductServiceCategory>("ProductServiceCategoryId", "Description", c.ProductServiceCategoryAdd, c.ProductServiceCategoryEdit, c.ProductServiceCategoryDelete); }
        [Fact] public void Ethnicity() { Check<Ethnicity>("EthnicityId", "Description", c.EthnicityAdd, c.EthnicityEdit, c.EthnicityDelete); }
        [Fact] public void BodyType() { Check<BodyType>("BodyTypeId", "Description", c.BodyTypeAdd, c.BodyTypeEdit, c.BodyTypeDelete); }
        [Fact] public void EyeColor() { Check<EyeColor>("EyeColorId", "Description", c.EyeColorAdd, c.EyeColorEdit, c.EyeColorDelete); }
        [Fact] public void Religion() { Check<Religion>("ReligionId", "Description", c.ReligionAdd, c.ReligionEdit, c.ReligionDelete); }
        [Fact] public void SmokingHabits() { Check<SmokingHabits>("SmokingHabitsId", "Description", c.SmokingHabits, c.SmokingHabitsEdit, c.SmokingHabitsDelete); }
        [Fact] public void CurrentlyLivingWith() { Check<CurrentlyLivingWith>("CurrentlyLivingWithId", "Description", c.CurrentlyLivingWithAdd, c.CurrentlyLivingWithEdit, c.CurrentlyLivingWithDelete); }
        [Fact] public void DrinkingHabits() { Check<DrinkingHabits>("DrinkingHabitsId", "Description", c.DrinkingHabitsAdd, c.DrinkingHabitsEdit, c.DrinkingHabitsDelete); }
        [Fact] public void JobCategory() { Check<JobCategory>("JobCategoryId", "Description", c.JobCategoryAdd, c.JobCategoryEdit, c.JobCategoryDelete); }
        [Fact] public void JobFunction() { Check<JobFunction>("JobFunctionId", "Description", c.JobFunctionAdd, c.JobFunctionEdit, c.JobFunctionDelete, "CategoryId"); }
        [Fact] public void Personality() { Check<Personality>("PersonalityId", "Description", c.PersonalityAdd, c.PersonalityEdit, c.PersonalityDelete); }

        [Fact]
        public void User_edit_sets_the_birthday_from_three_fields_and_delete_goes_by_UserId()
        {
            TestStore.Clear("Users");
            var repo = new RepositoryBaseMongo("Users");
            repo.InsertOrUpdate(new Users { UserId = 42, BirthDay = new DateTime(1990, 3, 15) });
            repo.InsertOrUpdate(new Users { UserId = 43, BirthDay = new DateTime(1970, 1, 1) });

            // UserEdit(int) splits the stored birthday into separate ViewBag fields, such as day
            // "15" and Year "1990".
            var view = (ViewResult)c.UserEdit(42);
            Assert.Equal("15", view.ViewBag.day);
            Assert.Equal("1990", view.ViewBag.Year);

            // Passing "12", "24" and "1985" is expected to read back below as 25 December 1985.
            c.UserEdit(new Users { UserId = 42 }, "12", "24", "1985");
            // The stored value goes through ToLocalTime before its Date is taken, so the day
            // compared depends on the machine's time zone.
            Assert.Equal(new DateTime(1985, 12, 25), repo.GetAll<Users>().Single(u => u.UserId == 42).BirthDay.ToLocalTime().Date);

            // UserDelete takes UserId, and only user 43 may remain.
            c.UserDelete(42);
            Assert.Equal(new[] { 43 }, repo.GetAll<Users>().Select(u => u.UserId));
        }
    }
}
