/*
 * EF Core context that exposes users and is configured in OnConfiguring to use a SQLite file.
 */
using Microsoft.EntityFrameworkCore;
using GALREVAN.Identity.DB.Entities;

namespace GALREVAN.Identity.DB
{
    public class IdentityDbContext : DbContext
    {
        public DbSet<IdmUser> Users { get; set; }

        /// <summary>
        /// The path is relative, so it resolves against the process working directory.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder options) => options.UseSqlite("Data Source=identity.db");
    }
}
