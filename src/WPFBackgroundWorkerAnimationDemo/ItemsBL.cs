using System.Collections.Generic;
using System;
using System.Threading;
using WPFBackgroundWorkersAnimationDemo;

namespace WPFBackgroundWorkerAnimationDemo
{
    public class ItemsBL
    {
        public List<ItemsModel> LoadItems()
        {
            // Two minutes: 0 hours, 2 minutes, 0 seconds.
            // Blocks the calling thread for that time, so call this only off the UI thread.
            Thread.Sleep(new TimeSpan(0, 2, 0));
            List<ItemsModel> itemsData = new List<ItemsModel>();
            // Starts at 1 and stops before 50, giving 49 items named "Item 1" to "Item 49".
            for (int i = 1; i < 50; i++)
            {
                ItemsModel item = new ItemsModel();
                item.Item = "Item " + i;
                item.Description = "Description for Item " + i;
                itemsData.Add(item);
            }

            return itemsData;
        }

    }

}
