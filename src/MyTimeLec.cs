/*
 * Holds one lecture slot as a day plus start and end HoureCounter steps, stored as given without
 * comparing Start and End.
 */
using System;

namespace Registration_System_class
{
    public class MyTimeLec
    {
        public DayOfWeek MyDayOfWeek;
        public HoureCounter Start;
        public HoureCounter End;
        public MyTimeLec(DayOfWeek day,HoureCounter Start,HoureCounter End)
        {
            MyDayOfWeek = day;
            this.Start =Start;
            this.End = End;
        }
    }
}
