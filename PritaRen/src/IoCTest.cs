/*
 * Registers MyList as IMyList on the container named "test" and creates one, as a usage example of
 * IoC.
 */
using System.Collections.Generic;

namespace PritaRen
{
    public partial class IoCTest
    {
        private IoCTest()
        {
            var ioc = IocHandler.Instance.GetIoC("test");
            // Validation is turned off, so the creator is not run at registration time.
            ioc.Register<IMyList>(i =>  new MyList(), false);
            
            ioc.Create<IMyList>();
        }


        private class MyList : List<string>, IMyList
        {
            
        }
    }
}
