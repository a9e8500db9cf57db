/*
 * Sets the MVC site up when it starts. It skips .axd resource requests and sends every other path
 * through one controller/action/id route, which defaults to SuperAdmin/Index. It then starts a
 * Quartz scheduler and hands it the two feed jobs.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using MiveRex.Services;
using Quartz;
using Quartz.Impl;

namespace MiveRex
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            RouteTable.Routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}",
                new { controller = "SuperAdmin", action = "Index", id = UrlParameter.Optional });

            // Both background jobs run at start and then every hour.
            IScheduler scheduler = new StdSchedulerFactory().GetScheduler().Result;
            // The .Result and .Wait calls block Application_Start until Quartz's asynchronous
            // start and scheduling have finished.
            scheduler.Start().Wait();
            ScheduleHourly<GetFeedsService>(scheduler);
            ScheduleHourly<GetFeedsImageService>(scheduler);
        }

        private static void ScheduleHourly<TJob>(IScheduler scheduler) where TJob : IJob
        {
            // Each call builds its own job and trigger, so the two jobs keep separate schedules.
            // RepeatForever gives them no end time.
            ITrigger trigger = TriggerBuilder.Create().StartNow()
                .WithSimpleSchedule(s => s.WithIntervalInHours(1).RepeatForever()).Build();
            scheduler.ScheduleJob(JobBuilder.Create<TJob>().Build(), trigger).Wait();
        }
    }
}
