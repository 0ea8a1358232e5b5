using System;
using System.Data;
using Bralerio.AppServices.BusinessLogic.VMGold.MF;
using Bralerio.Shared.DataAccess;

// Saves two holidays through HolidayBL and reads the year's holidays back, as a screen would.
string connectionString = Environment.GetEnvironmentVariable("VMGOLD_DB")
    ?? "Host=127.0.0.1;Username=vmgold;Password=vmgold;Database=vmgold";
HolidayBL holidayBL = new HolidayBL(new DataLib(connectionString));
int year = DateTime.Today.Year;

DataTable holidays = holidayBL.GetData(year);
foreach (DataRow row in holidays.Rows)
{
    row.Delete();   // a second run starts from the same two holidays
}
holidays.Rows.Add(DBNull.Value, new DateTime(year, 1, 26), "Republic Day", DBNull.Value);
holidays.Rows.Add(DBNull.Value, new DateTime(year, 10, 2), "Gandhi Jayanti", DBNull.Value);
holidayBL.SaveData(holidays);

foreach (DataRow row in holidayBL.GetData(year).Rows)
{
    Console.WriteLine("{0:yyyy-MM-dd}  {1}", row["HoliDate"], row["HoliName"]);
}
