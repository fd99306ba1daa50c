/*
 * Initializes a login, prints whether it is integrated, whether it has a licensee, and its ESys
 * server and database, then exits 1 on initialization failure, otherwise 0.
 */
using System;
using BelriVel.EInterfaces;
using BelriVel.ETools;

using (ESAELogin login = new ESAELogin())
{
    if (!login.Initialize())
    {
        Console.WriteLine("Initialize failed");
        return 1;
    }
    ESAEConnParams connParams = login.GetESysConnParams();
    Console.WriteLine($"Integrated login: {login.IsLoginIntegrated()}");
    Console.WriteLine($"Licensee: {login.HasLicensee()}");
    Console.WriteLine($"ESys server: {connParams.Server}, database: {connParams.Database}");
}
return 0;
