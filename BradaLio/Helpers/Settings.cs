/*
 * Keeps the app's saved preferences as static properties, each reading and writing one key of the
 * settings store returned by CrossSettings.Current. When a key has never been written, each getter
 * returns the default given in its own call: usually an empty string or false, and for a few
 * properties true, 1, or the current time. The password is handled differently: it lives in
 * Xamarin.Essentials secure storage, and reading it first moves any copy left in the plain store
 * into secure storage. Two helper methods turn the saved jam_in and jam_out strings into DateTime
 * values and fall back to 08:00 today. The class holds no mutable state of its own, so every read
 * goes straight to the store.
 */
using System;
using System.Globalization;
using Plugin.Settings.Abstractions;
using Plugin.Settings;
using System.Diagnostics;

namespace BradaLio.Helpers
{
  /// <summary>
  /// This is the Settings static class that can be used in your Core solution or in any
  /// of your client applications. All settings are laid out the same exact way with getters
  /// and setters. 
  /// </summary>
  public static class Settings
  {
    /// <summary>
    /// Fallback for BaseApiAddress when no address has been saved, so changing it affects only
    /// installs that never stored their own address.
    /// </summary>
    public const string DefaultEndpoint = "https://api.attendance-service.example";
    /// <summary>
    /// Default for GeneralSettings, so an unset value reads as an empty string rather than null.
    /// </summary>
    private static readonly string SettingsDefault = string.Empty;

    #region Base API Address 
    /// <summary>
    /// Each key string is the name a value is saved under. Renaming any key constant in this class
    /// leaves values already saved under the old name unread, and the property falls back to its
    /// default.
    /// </summary>
    const string BaseApiAddressKey = "BaseApiAddressAppKey"; 
      public static string BaseApiAddress
      {
          // Returns the saved address, or DefaultEndpoint if the key is absent.
          get { return AppSettings.GetValueOrDefault(BaseApiAddressKey, DefaultEndpoint); }
          set { AppSettings.AddOrUpdateValue(BaseApiAddressKey, value); }
      }
      #endregion

      #region Base User Settings 
      /// <summary>
      /// Resolved on every access rather than cached, so each property goes through
      /// CrossSettings.Current each time it is read or written.
      /// </summary>
      private static ISettings AppSettings
      {
          get
          {
              return CrossSettings.Current;
          }
      }
      const string isloginSettingsKey = "isloginApp";

      /// <summary>
      /// The login, connection-failure and administrator flags each read as false until they are
      /// first written.
      /// </summary>
      public static bool IsUserLoggedIn
      {
          get
          {
              return AppSettings.GetValueOrDefault(isloginSettingsKey, false);
          }
          set
          {
              AppSettings.AddOrUpdateValue(isloginSettingsKey, value);
          }
      }

      const string isloggedinConnectionFailedKey = "IsLoggedInConnectionFailedApp";

      public static bool IsLoggedInConnectionFailed
      {
          get
          {
              return AppSettings.GetValueOrDefault(isloggedinConnectionFailedKey, false);
          }
          set
          {
              AppSettings.AddOrUpdateValue(isloggedinConnectionFailedKey, value);
          }
      }

      const string isadminstratorSettingsKey = "IsAdministratorAppKey";

      public static bool IsAdministrator
      {
          get
          {
              return AppSettings.GetValueOrDefault(isadminstratorSettingsKey, false);
          }
          set
          {
              AppSettings.AddOrUpdateValue(isadminstratorSettingsKey, value);
          }
      }

      const string emailKey = "email_appkey";

      /// <summary>
      /// Unset string values such as email and username read as an empty string, so callers can
      /// compare against "" without a null check.
      /// </summary>
      public static string email
      {
          get
          {
              return AppSettings.GetValueOrDefault(emailKey, "");
          }
          set
          {
              AppSettings.AddOrUpdateValue(emailKey, value);
          }
      }

      const string usernameKey = "username_appkey";

      public static string username
      {
          get
          {
              return AppSettings.GetValueOrDefault(usernameKey, "");
          }
          set
          {
              AppSettings.AddOrUpdateValue(usernameKey, value);
          }
      }

      const string paswordKey = "pwd_appkey";

      /// <summary>
      /// Unlike the other strings, the value is kept in secure storage under the same key name.
      /// Both the getter and the setter wait synchronously on the async secure-storage calls, so
      /// callers get a plain string.
      /// </summary>
      public static string pwd
      {
          get
          {
              // A password saved in plain text by an earlier version moves to the secure storage.
              var plain = AppSettings.GetValueOrDefault(paswordKey, "");
              // Assigning through the setter removes the plain entry and writes the value to
              // secure storage, so the read on the next line returns it and later reads skip this
              // branch.
              if (plain != "") pwd = plain;
              // A missing secure entry comes back as null, which is mapped to an empty string.
              return Xamarin.Essentials.SecureStorage.GetAsync(paswordKey).Result ?? "";
          }
          set
          {
              // The plain-store copy is removed on every write, so no plain copy survives a call
              // to the setter.
              AppSettings.Remove(paswordKey);
              // Null or empty clears the secure entry, so assigning "" erases the password from
              // both stores.
              if (string.IsNullOrEmpty(value)) Xamarin.Essentials.SecureStorage.Remove(paswordKey);
              else Xamarin.Essentials.SecureStorage.SetAsync(paswordKey, value).Wait();
          }
      }

      const string nipKey = "nip_appkey";

      public static string nip
      {
          get
          {
              return AppSettings.GetValueOrDefault(nipKey, "");
          }
          set
          {
              AppSettings.AddOrUpdateValue(nipKey, value);
          }
      }

      const string useridKey = "userid_appkey";

      public static string userid
      {
          get
          {
              return AppSettings.GetValueOrDefault(useridKey, "");
          }
          set
          {
              AppSettings.AddOrUpdateValue(useridKey, value);
          }
      }

      const string pegawaiidKey = "pegawaiidKey";

      public static string pegawai_id
      {
          get
          {
              return AppSettings.GetValueOrDefault(pegawaiidKey, "");
          }
          set
          {
              AppSettings.AddOrUpdateValue(pegawaiidKey, value);
          }
      }

    const string photoKey = "photoKey";

    public static string photo
    {
        get
        {
            return AppSettings.GetValueOrDefault(photoKey, "");
        }
        set
        {
            AppSettings.AddOrUpdateValue(photoKey, value);
        }
    }
    const string idwenrollnumberKey = "idwenrollnumberKey";

    public static string idwenrollnumber
    {
        get
        {
            return AppSettings.GetValueOrDefault(idwenrollnumberKey, "");
        }
        set
        {
            AppSettings.AddOrUpdateValue(idwenrollnumberKey, value);
        }
    }

    const string namaKey = "nama_appkey";

      public static string nama
      {
          get
          {
              return AppSettings.GetValueOrDefault(namaKey, "");
          }
          set
          {
              AppSettings.AddOrUpdateValue(namaKey, value);
          }
      }

      const string unitidKey = "unitidKey";

      public static string unitid
      {
          get
          {
              return AppSettings.GetValueOrDefault(unitidKey, "");
          }
          set
          {
              AppSettings.AddOrUpdateValue(unitidKey, value);
          }
      }


      const string accessTokenKey = "access_token_appkey";

      /// <summary>
      /// Access and refresh tokens stay in the plain settings store, unlike pwd, and each reads as
      /// "" when unset.
      /// </summary>
      public static string AccessToken
      {
          get
          {
              return AppSettings.GetValueOrDefault(accessTokenKey, "");
          }
          set
          {
              AppSettings.AddOrUpdateValue(accessTokenKey, value);
          }
      }

      const string refreshTokenKey = "refresh_token_appkey";

      public static string RefreshToken
      {
          get
          {
              return AppSettings.GetValueOrDefault(refreshTokenKey, "");
          }
          set
          {
              AppSettings.AddOrUpdateValue(refreshTokenKey, value);
          }
      }


      const string accessetokenexpKey = "AccessTokenExpirationDateApp";
      public static DateTime AccessTokenExpirationDate
      {
          get
          {
              // When unset, this returns the moment of the read, which equals DateTime.UtcNow at
              // that instant, so an unset expiry never lies in the future.
              return AppSettings.GetValueOrDefault(accessetokenexpKey, DateTime.UtcNow);
          }
          set
          {
              AppSettings.AddOrUpdateValue(accessetokenexpKey, value);
          }
      }

      const string SettingsKey = "SettingsAppKey";
      /// <summary>
      /// Holds one free-form string under its own key, and its default comes from SettingsDefault.
      /// </summary>
      public static string GeneralSettings
      {
          get
          {
              return AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
          }
          set
          {
              AppSettings.AddOrUpdateValue(SettingsKey, value);
          }
      }

     const string useToggleTorchKey = "useToggleTorchAppKey";

     /// <summary>
     /// The torch toggle reads as false until set.
     /// </summary>
     public static bool IsToggleTorch
      {
          get
          {
              return AppSettings.GetValueOrDefault(useToggleTorchKey, false);
          }
          set
          {
              AppSettings.AddOrUpdateValue(useToggleTorchKey, value);
          }
      }


      const string RolesKey = "RolesAppKey";

      public static string Roles
      {
          // Roles is a single string, and any structure inside it is left to callers.
          get
          {
              return AppSettings.GetValueOrDefault(RolesKey, "");
          }
          set
          {
              AppSettings.AddOrUpdateValue(RolesKey, value);
          }
      }


      const string emailbuKey = "emailbuAppKey";

      public static string emailbu
      {
          get
          {
              return AppSettings.GetValueOrDefault(emailbuKey, "");
          }
          set
          {
              AppSettings.AddOrUpdateValue(emailbuKey, value);
          }
      }
      const string phonebuKey = "phonebuAppKey";

      public static string phonebu
      {
          get
          {
              return AppSettings.GetValueOrDefault(phonebuKey, "");
          }
          set
          {
              AppSettings.AddOrUpdateValue(phonebuKey, value);
          }
      }

      const string addressbuKey = "addressbuAppKey";

      public static string addressbu
      {
          get
          {
              return AppSettings.GetValueOrDefault(addressbuKey, "");
          }
          set
          {
              AppSettings.AddOrUpdateValue(addressbuKey, value);
          }
      }

    const string todayNoficKey = "IsTodayOnlyNotifKey";

    public static bool IsTodayOnlyNotif
    {
        get
        {
             // Unlike the other flags, this one defaults to true when never set.
             return AppSettings.GetValueOrDefault(todayNoficKey, true);
        }
        set
        {
            AppSettings.AddOrUpdateValue(todayNoficKey, value);
        }
    }

    #endregion

    #region Application Settings

    const string LatestVersionKey = "LatestVersionAppKey";

    public static double LatestVersion_db
    {
        get
        {
            return AppSettings.GetValueOrDefault(LatestVersionKey, 1d);//1= Version 1.0
        }
        set
        {
            AppSettings.AddOrUpdateValue(LatestVersionKey, value);
        }
    }

    const string isverifiedKey = "IsVerifiedAppKey";

    /// <summary>
    /// IsVerified, IsShowAlert, AlertHead and AlertText are independent keys, so writing one leaves
    /// the others unchanged.
    /// </summary>
    public static bool IsVerified
    {
        get
        {
            return AppSettings.GetValueOrDefault(isverifiedKey, false);
        }
        set
        {
            AppSettings.AddOrUpdateValue(isverifiedKey, value);
        }
    }

    const string fpgeolocationKey = "FPGeoLocationAppKey";

    public static string FPGeoLocation
    {
        get
        {
            return AppSettings.GetValueOrDefault(fpgeolocationKey, "");
        }
        set
        {
            AppSettings.AddOrUpdateValue(fpgeolocationKey, value);
        }
    }

    const string isshowAlertKey = "IsShowAlertAppKey";

    public static bool IsShowAlert
    {
        get
        {
            return AppSettings.GetValueOrDefault(isshowAlertKey, false);
        }
        set
        {
            AppSettings.AddOrUpdateValue(isshowAlertKey, value);
        }
    }

    const string alertheadKey = "AlertHeadAppKey";

    public static string AlertHead
    {
        get
        {
            return AppSettings.GetValueOrDefault(alertheadKey, "");
        }
        set
        {
            AppSettings.AddOrUpdateValue(alertheadKey, value);
        }
    }

    const string alerttextKey = "AlertTextAppKey";

    public static string AlertText
    {
        get
        {
            return AppSettings.GetValueOrDefault(alerttextKey, "");
        }
        set
        {
            AppSettings.AddOrUpdateValue(alerttextKey, value);
        }
    }

    const string isnotifikasiAbsenMasukKey = "isnotifikasiabsenmasuk";

    public static bool IsNotifikasiAbsenMasuk
    {
        get
        {
            // If the read throws, the key is overwritten with false and false is returned, so
            // later reads find a stored bool.
            try
            {
                return AppSettings.GetValueOrDefault(isnotifikasiAbsenMasukKey, false);
            }
            catch (Exception) {
                AppSettings.AddOrUpdateValue(isnotifikasiAbsenMasukKey, false);
                return false;
            }
        }
        set
        {
            // The value is already a bool, so Convert.ToBoolean passes it through unchanged.
            AppSettings.AddOrUpdateValue(isnotifikasiAbsenMasukKey, Convert.ToBoolean(value));
        }
    }

    const string isnotifikasiAbsenPulangKey = "isnotifikasiabsenpulang";

    public static bool IsNotifikasiAbsenPulang
    {
        get
        {
            // Uses the same recovery as IsNotifikasiAbsenMasuk: a failed read resets the key to
            // false.
            try
            {
                return AppSettings.GetValueOrDefault(isnotifikasiAbsenPulangKey, false);
            }
            catch (Exception)
            {
                AppSettings.AddOrUpdateValue(isnotifikasiAbsenPulangKey, false);
                return false;
            }
        }
        set
        {
            AppSettings.AddOrUpdateValue(isnotifikasiAbsenPulangKey, Convert.ToBoolean(value));
        }
    }


    const string isscheduleExactalarmKey = "isscheduleexactalarm";
    public static bool IsScheduleExactAlarm
    {
        get
        {
            // Uses the same reset-to-false recovery when the read throws.
            try
            {
                return AppSettings.GetValueOrDefault(isscheduleExactalarmKey, false);
            }
            catch (Exception)
            {
                AppSettings.AddOrUpdateValue(isscheduleExactalarmKey, false);
                return false;
            }
        }
        set
        {
            AppSettings.AddOrUpdateValue(isscheduleExactalarmKey, Convert.ToBoolean(value));
        }
    }

    const string jaminkey = "jaminAppKey";
    public static string jam_in
    {
        get
        {
            // When unset, the default is the current local time formatted by current-culture
            // rules, not with the explicit pattern that notif_jam_in parses.
            return AppSettings.GetValueOrDefault(jaminkey, DateTime.Now.ToString());
        }
        set
        {
            AppSettings.AddOrUpdateValue(jaminkey, value);
        }
    }

    const string jamoutkey = "jamoutAppKey";
    public static string jam_out
    {
        get
        {
            return AppSettings.GetValueOrDefault(jamoutkey, DateTime.Now.ToString());
        }
        set
        {
            AppSettings.AddOrUpdateValue(jamoutkey, value);
        }
    }


    public static DateTime notif_jam_in()
    {
        // The fallback is 08:00 today in local time, used whenever jam_in fails to parse.
        DateTime datetimeini = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 8, 00, 00);
        try
        {
            // Only text in exactly this shape parses: eight date digits, one space, then 24-hour
            // hours and minutes. For example, a value ending in 17:45 gives 17:45 on its date,
            // while text with seconds or other separators throws and keeps the fallback.
            datetimeini = DateTime.ParseExact(jam_in, "yyyyMMdd HH:mm", CultureInfo.InvariantCulture);

        }
        catch (Exception)
        {
            // Parse errors are only written to debug output and not rethrown, so the caller still
            // gets a DateTime.
            Debug.WriteLine("Error Settings command ParseExact - " + jam_in);
        }
        return datetimeini;
    }

    public static DateTime notif_jam_out()
    {
        // The fallback is also 08:00, the same hour notif_jam_in uses, not a separate time.
        DateTime datetimeini = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 8, 00, 00);
        try
        {
            datetimeini = DateTime.ParseExact(jam_out, "yyyyMMdd HH:mm", CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
            Debug.WriteLine("Error Settings commend ParseExact - " + jam_out);
        }

        return datetimeini;
    }

    #endregion

    #region MyDevice

    const string useAltFPKey = "useAltFPKey";

    /// <summary>
    /// Reads as false until set.
    /// </summary>
    public static bool IsUseAltFPKey
    {
        get
        {
            return AppSettings.GetValueOrDefault(useAltFPKey, false);
        }
        set
        {
            AppSettings.AddOrUpdateValue(useAltFPKey, value);
        }
    }

    const string pengaturanNotifikasiKey = "pengaturanNotifikasiKey";

    /// <summary>
    /// The property and its key share this name, and it reads as false when unset.
    /// </summary>
    public static bool PengaturanNotifikasiKey
    {
        get
        {
            return AppSettings.GetValueOrDefault(pengaturanNotifikasiKey, false);
        }
        set
        {
            AppSettings.AddOrUpdateValue(pengaturanNotifikasiKey, value);
        }
    }


    #endregion


  }
}
