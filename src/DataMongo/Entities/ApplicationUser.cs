/*
 * Declares an identity user type with no added members and an Entity Framework identity context
 * opened through the name DefaultConnection.
 */
using System.Data.Entity;
using System.Web;
using Microsoft.AspNet.Identity.EntityFramework;

namespace DataMongo.Entities
{
    public class ApplicationUser : IdentityUser
    {
    }

    public class ApplicationDbContext : IdentityDbContext<ApplicationUser>
    {
        public ApplicationDbContext()
            : base("DefaultConnection")
        {
        }
    }
}
