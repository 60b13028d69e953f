namespace DllDetailRect
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class DetailRectUtil
    {
        // lists of DetailRect, by id
        public static Hashtable detailRectListTalble = new Hashtable();

        // registers a new empty list and returns its id
        public static string genNewDetailRectList()
        {
            string id = Guid.NewGuid().ToString();
            detailRectListTalble[id] = new List<DetailRect>();
            return id;
        }
    }
}
