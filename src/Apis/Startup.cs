using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using GALREVAN.Framework.Business;
using GALREVAN.Identity.Business;
using GALREVAN.Identity.DB;
using GALREVAN.Identity.Models.ModelFactories;

namespace GALREVAN.Authentication.AccountInfo.Apis
{
    public class Startup
    {
        // This method gets called by the runtime. Use this method to add services to the container.
        // For more information on how to configure your application, visit https://go.microsoft.com/fwlink/?LinkID=398940
        public void ConfigureServices(IServiceCollection services)
        {
            services.AddDbContext<IdentityDbContext>();
            services.AddScoped<IUserService, UserService>();
            services.AddScoped<IUserModelFactory, UserModelFactory>();
            // Needed by the RequestUser factory below. If the X-User-Id header is missing or is
            // not a GUID, Guid.Parse throws when an action asks for RequestUser.
            services.AddHttpContextAccessor();
            // X-User-Id header: stand-in for the sign-in service.
            services.AddScoped(sp => new RequestUser { UserId = Guid.Parse(sp.GetRequiredService<IHttpContextAccessor>().HttpContext.Request.Headers["X-User-Id"]) });
            services.AddControllers();
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env, IdentityDbContext db)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }

            // Creates the database and schema at startup if they are absent. It does not apply
            // migrations to an existing database.
            db.Database.EnsureCreated();
            // Must run before UseEndpoints, so that a route is matched before the endpoint is
            // dispatched.
            app.UseRouting();

            app.UseEndpoints(endpoints =>
            {
                endpoints.MapGet("/", async context =>
                {
                    await context.Response.WriteAsync("Hello World!");
                });
                endpoints.MapControllers();
            });
        }
    }
}
