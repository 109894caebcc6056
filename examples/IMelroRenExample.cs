/*
 * Round-trips a settings file: it builds a FensaRexSetting in memory, saves it to a folder with
 * SettingsLoader, loads it back and prints the fields. The password and the connection string are
 * encrypted with EncryptionSecurity before saving and decrypted again for printing.
 */
using System;
using System.IO;
using IMelroRen;

namespace Examples
{
    public static class IMelroRenExample
    {
        /// <summary>
        /// Writes a settings file with one user and one database to the given folder (default: a
        /// new temporary folder), reads it back with SettingsLoader and prints what it holds.
        /// </summary>
        public static void Run(string[] args)
        {
            // Without an argument, the folder is IMelroRenExample under the system temp path.
            // CreateDirectory does nothing when the folder already exists.
            var folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "IMelroRenExample");
            Directory.CreateDirectory(folder);

            SettingsLoader.SetServerSettings(new FensaRexSetting
            {
                Setting = new FensaRexSettingSetting { LoginType = UserLoginType.Password.ToString() },
                Users = new[] { new FensaRexSettingUser { Name = "admin", Password = EncryptionSecurity.Encrypt("admin"), UserType = UserType.Admin.ToString() } },
                Databases = new[] { new FensaRexSettingDatabase { Name = "Bririza", UserFriendly = "Bririza", Connection = EncryptionSecurity.Encrypt("Data Source=.;Initial Catalog=Bririza;Integrated Security=True") } }
            }, folder);

            var settings = SettingsLoader.GetServerSettings(folder);
            Console.WriteLine($"File: {Path.Combine(folder, Consts.DatabasefileName)}");
            Console.WriteLine($"Login type: {settings.Setting.LoginType}");
            // The enum values were stored as their names through ToString, so UserType prints as
            // text such as "Admin".
            foreach (var user in settings.Users)
                Console.WriteLine($"User: {user.Name} ({user.UserType}), password decrypts to '{EncryptionSecurity.Decrypt(user.Password)}'");
            foreach (var database in settings.Databases)
                Console.WriteLine($"Database: {database.Name}, connection '{EncryptionSecurity.Decrypt(database.Connection)}'");
        }
    }
}
