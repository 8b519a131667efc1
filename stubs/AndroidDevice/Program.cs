// Stand-in for an Android phone: starts the app's MainLauncher activity, then shows the top page
// as text and takes the user's touches as typed commands until `quit`.
using System;
using AndroidDevice;

var phone = new Phone(alert =>
{
    Console.WriteLine(alert);
    return Console.ReadLine() ?? "";
});
phone.Start();
Console.WriteLine(phone.Render());
Console.WriteLine("commands: type N TEXT | tap N | tap N.I | pick N ITEM | back | scan TEXT | save | quit");
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    if (line.Trim() == "") continue;
    try
    {
        phone.Do(line.Trim());
    }
    catch (Exception e)
    {
        Console.WriteLine("! " + e.Message);
    }
    Console.WriteLine(phone.Render());
}
return 0;
