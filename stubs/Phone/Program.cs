// The phone's console: starts the app and takes typed commands (see README), printing the screen after each one.
using System;

namespace Phone
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (var phone = new PhoneDriver())
            {
                Console.Write(phone.Screen());
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    try
                    {
                        Console.Write(phone.Command(line));
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("? " + ex.Message);
                    }
                }
            }
        }
    }
}
