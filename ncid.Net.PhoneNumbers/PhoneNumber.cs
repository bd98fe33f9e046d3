/*
 * Reduces a phone number to a canonical form using dialing settings read from the Windows
 * telephony registry keys. InitFromRegistry fills static fields that every instance shares: area
 * code, country code, the local, long-distance and international access prefixes, and the
 * per-country rules. The public static properties can also set these fields. Each constructor call
 * runs ReduceNumber once, which stores the result and sets IsInternational and HasAreaCode. The
 * settings must be in place before numbers are built, because until then the prefixes are empty
 * and the country code is 0. Defining TRACE keeps the Trace.WriteLineIf calls compiled in, and the
 * switch below gates them at run time.
 */
#define TRACE

namespace ncid.Net.PhoneNumbers
{
   /************************************************************/
   /* Given a phone number, PhoneNumber.cs reduces it to a     */
   /* canonical and equivalent number using the dialing rules  */
   /* configured in Windows telephony.                         */
   /************************************************************/

   /***********************/
   /* Global NameSpaces   */
   /***********************/
   using System;
   using System.Drawing.Imaging;
   using System.Diagnostics;
   using Microsoft.Win32;

   /***********************************/
   /* class PhoneNumber               */
   /***********************************/
   public class PhoneNumber
   {
      /// <summary>
      /// The default value "0" leaves the switch at TraceLevel.Off, so verbose messages appear only
      /// when configuration raises the level.
      /// </summary>
      private static TraceSwitch NcidMessagesSwitch =
         new TraceSwitch("NcidMessagesSwitch", "Trace ncid messages", "0");
      /***********************************/
      /* convert phone number to string  */
      /***********************************/
      private string phoneNumber = string.Empty;
      /// <summary>
      /// The number is reduced once, here, so later changes to the static settings do not change an
      /// instance that already exists.
      /// </summary>
      public PhoneNumber(string number)
      {
         // ReduceNumber also sets hasAreaCode and isInternational as side effects, so the flags
         // describe this instance's reduced number.
         phoneNumber = ReduceNumber(number);
      }

      /// <summary>
      /// These rules are used only for their leading digits, as fallbacks for empty prefixes in
      /// InitFromRegistry. SameAreaRule is only traced.
      /// </summary>
      private static string InternationalRule = string.Empty;
      private static string LongDistanceRule = string.Empty;
      private static string SameAreaRule = string.Empty;
      private static string areaCode = string.Empty;
      /// <summary>
      /// The dialling country code read from the telephony location.
      /// </summary>
      private static int countryCode = 0;
      private static string localPrefix = string.Empty;
      private static string areaPrefix = string.Empty;
      private static string intlPrefix = string.Empty;

      /// <summary>
      /// The setters override registry values, and every instance constructed afterwards sees the
      /// change.
      /// </summary>
      public static string AreaCode
      {
         get
         {
            return areaCode;
         }
         set
         {
            areaCode = value;
         }
      }

      /// <summary>
      /// The getter returns "0" until a country code is loaded or set.
      /// </summary>
      public static string CountryCode
      {
         get
         {
            return countryCode.ToString();
         }
         set
         {
            // int.Parse throws FormatException on non-numeric text and ArgumentNullException on
            // null, and the field is then left unchanged.
            countryCode = int.Parse(value);
         }
      }

      public static string LocalPrefix
      {
         get
         {
            return localPrefix;
         }
         set
         {
            localPrefix = value;
         }
      }

      public static string AreaPrefix
      {
         get
         {
            return areaPrefix;
         }
         set
         {
            areaPrefix = value;
         }
      }

      public static string IntlPrefix
      {
         get
         {
            return intlPrefix;
         }
         set
         {
            intlPrefix = value;
         }
      }

      /***********************************/
      /* truncate string at null char    */
      /***********************************/
      private static string trunc(string str)
      {
         // Registry strings can carry trailing null characters; only those at the end are
         // stripped, so "12\0\0" becomes "12", and an all-null string or a missing value becomes
         // empty.
         int len = str == null ? 0 : str.Length;
         while (len > 0 && str[len - 1] == '\0') len--;
         if (len > 0)
            return str.Substring(0, len);
         else
            return string.Empty;
      }

      /***********************************/
      /* init overseas info from Windows */
      /***********************************/
      public static void InitFromRegistry()
      {
         // A missing per-user key, prefix or area code reads as empty. Any other missing key or
         // value throws inside this block and is swallowed, so the settings keep whatever was
         // assigned before the failure and the trace below still runs.
         try
         {
            RegistryKey k1, k2, k3, k4, k5;

            /*********************************/
            /* get locale and country        */
            /*********************************/
            k1 = Registry.LocalMachine.OpenSubKey(
                   "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Telephony", false);
            k2 = k1.OpenSubKey("Locations");
            // The value is unboxed straight to int, so a missing CurrentId throws here and ends
            // the whole read.
            int CurrentId = (int)k2.GetValue("CurrentId");
            // With CurrentId 1 this names the subkey "Location1". The same name is used again
            // under the per-user key below.
            string l = "Location" + CurrentId.ToString();
            k3 = k2.OpenSubKey(l);
            areaCode = (string)k3.GetValue("AreaCode");
            // The country code names the Country List subkey read next, for example country 44
            // opens subkey "44".
            countryCode = (int)k3.GetValue("Country");

            /**********************************/
            /* get country info 32 or 64 bit  */
            /**********************************/
            if (false == Environment.Is64BitOperatingSystem)
            {
               // On 32-bit Windows the Country List sits under the Telephony key that is already
               // open.
               System.Diagnostics.Trace.WriteLineIf(NcidMessagesSwitch.TraceVerbose,
                  "Windows is 32 bit.");
               k4 = k1.OpenSubKey("Country List");
               if (null != k4)
               {
                  k5 = k4.OpenSubKey(countryCode.ToString());
                  InternationalRule = (string)k5.GetValue("InternationalRule");
                  LongDistanceRule = (string)k5.GetValue("LongDistanceRule");
                  SameAreaRule = (string)k5.GetValue("SameAreaRule");
                  k5.Close();
                  k4.Close();
               }
            }
            else
            {
               /**********************************/
               /* Windows is 64 bit              */
               /**********************************/
               System.Diagnostics.Trace.WriteLineIf(NcidMessagesSwitch.TraceVerbose,
                  "Windows is 64 bit.");
               // Opening the 64-bit view explicitly makes a 32-bit process on 64-bit Windows read
               // the native keys instead of the redirected view.
               RegistryKey r = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
               k4 = r.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Telephony\\Country List");
               if (null != k4)
               {
                  k5 = k4.OpenSubKey(countryCode.ToString());
                  InternationalRule = (string)k5.GetValue("InternationalRule");
                  LongDistanceRule = (string)k5.GetValue("LongDistanceRule");
                  SameAreaRule = (string)k5.GetValue("SameAreaRule");
                  k5.Close();
                  k4.Close();
               }
            }

            /*************************************/
            /* get calling rules                 */
            /*************************************/
            RegistryKey h1 = Registry.CurrentUser.OpenSubKey(
                   "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Telephony");
            // The null-conditional opens let a missing per-user key fall through to the location's
            // own access values instead of throwing.
            RegistryKey h2 = h1?.OpenSubKey("Locations");
            RegistryKey h3 = h2?.OpenSubKey(l);
            // A missing per-user key or CallingCard value yields -1, so only a positive card
            // number switches to the card's access numbers.
            int callingcard = (int)(h3?.GetValue("CallingCard", -1) ?? -1);
            if (callingcard > 0)
            {
               // A positive card number n selects subkey "Card" + n under Cards, for example 2
               // gives "Card2", and the three prefixes come from that card.
               RegistryKey h4 = h1.OpenSubKey("Cards");
               RegistryKey h5 = h4.OpenSubKey("Card" + callingcard.ToString());
               localPrefix = (string)h5.GetValue("LocalAccessNumber");
               areaPrefix = (string)h5.GetValue("LDAccessNumber");
               intlPrefix = (string)h5.GetValue("InternationalAccessNumber");
               h5.Close();
               h4.Close();
            }
            else
            {
               // Without a calling card, the prefixes come from the current location's values
               // under the machine key.
               localPrefix = (string)k3.GetValue("OutsideAccess");
               areaPrefix = (string)k3.GetValue("LongDistanceAccess");
               intlPrefix = (string)k3.GetValue("InternationalCarrierCode");
            }

            /*************************************/
            /* truncate each value at null char  */
            /*************************************/
            localPrefix = trunc(localPrefix);
            // trunc also turns a missing (null) value into an empty string, so the Length checks
            // below never see null.
            areaPrefix = trunc(areaPrefix);
            intlPrefix = trunc(intlPrefix);
            areaCode = trunc(areaCode);

            /*************************************/
            /* if needed, defaults are integers  */
            /* from LongDistanceRule, and        */
            /* InternationalRule                 */
            /*************************************/
            if (areaPrefix.Length == 0)
               foreach (char C in LongDistanceRule)
               {
                  // Only the run of digits at the start of the rule is used, so a rule "1FG" gives
                  // areaPrefix "1". A prefix that already has a value is kept.
                  if (false == Char.IsDigit(C))
                     break;
                  areaPrefix += C;
               }
            if (intlPrefix.Length == 0)
               foreach (char C in InternationalRule)
               {
                  if (false == Char.IsDigit(C))
                     break;
                  intlPrefix += C;
               }

            /**********************************/
            /* close all the registry keys    */
            /**********************************/
            h3?.Close(); h2?.Close(); h1?.Close();
            // These closes are skipped if anything above throws.
            k3.Close(); k2.Close(); k1.Close();
         }
         catch { }

         /******************************/
         /* debug                      */
         /******************************/
         System.Diagnostics.Trace.WriteLineIf(NcidMessagesSwitch.TraceVerbose,
            "+++ Windows Phone Configuration");
         System.Diagnostics.Trace.WriteLineIf(NcidMessagesSwitch.TraceVerbose,
            "   AreaCode           = " + areaCode);
         System.Diagnostics.Trace.WriteLineIf(NcidMessagesSwitch.TraceVerbose,
            "   Country            = " + countryCode.ToString());
         System.Diagnostics.Trace.WriteLineIf(NcidMessagesSwitch.TraceVerbose,
            "   SameAreaRule       = " + SameAreaRule);
         System.Diagnostics.Trace.WriteLineIf(NcidMessagesSwitch.TraceVerbose,
            "   LongDistanceRule   = " + LongDistanceRule);
         System.Diagnostics.Trace.WriteLineIf(NcidMessagesSwitch.TraceVerbose,
            "   InternationalRule  = " + InternationalRule);
         System.Diagnostics.Trace.WriteLineIf(NcidMessagesSwitch.TraceVerbose,
            "   LocalPrefix        = " + localPrefix);
         System.Diagnostics.Trace.WriteLineIf(NcidMessagesSwitch.TraceVerbose,
            "   AreaPrefix         = " + areaPrefix);
         System.Diagnostics.Trace.WriteLineIf(NcidMessagesSwitch.TraceVerbose,
            "   IntlPrefix         = " + intlPrefix);
         System.Diagnostics.Trace.WriteLineIf(NcidMessagesSwitch.TraceVerbose,
            "--- Windows Phone Configuration");
      }

      /// <summary>
      /// This is the length of the reduced string, and it is 0 when the input had no digits or plus
      /// sign.
      /// </summary>
      public int Length
      {
         get
         {
            return phoneNumber.Length;
         }
      }

      /// <summary>
      /// The flag is false until ReduceNumber runs, and it stays false when the input was null or
      /// empty, because those cases return early.
      /// </summary>
      private bool hasAreaCode;
      public bool HasAreaCode
      {
         get
         {
            return hasAreaCode;
         }
      }

      private bool isInternational;
      public bool IsInternational
      {
         get
         {
            return isInternational;
         }
      }

      /************************************************/
      /* Make a phone number into the 'canonical' one */
      /* that's how I like it.                        */
      /************************************************/
      private string ReduceNumber(string number)
      {
         /***************/
         /* sanity      */
         /***************/
         if (null == number)
            return string.Empty;
         // With intlPrefix "011", country 1, areaPrefix "1", areaCode "555" and localPrefix "",
         // "+1 555 234 5678" becomes "+15552345678", then "01115552345678", then "15552345678",
         // and finally "2345678".
         if (number.Length == 0)
            return string.Empty;

         /***************/
         /* locals      */
         /***************/
         string N = string.Empty;
         string IntPref;
         string AreaPref;

         try
         {
            /***************/
            /* remove all  */
            /* non-digits  */
            /***************/
            number = number.Trim();
            if (number.Length == 0)
               return string.Empty;
            // Spaces, brackets and dashes are dropped, so "(555) 234-5678" becomes "5552345678". A
            // plus sign is kept wherever it appears, but only a leading one is replaced below.
            foreach (char C in number)
               if (Char.IsDigit(C) || C == '+')
                  N += C;
            if (N.Length == 0)
               return string.Empty;

            /****************************/
            /* if + sign, then change   */
            /* to intlprefix            */
            /****************************/
            if (N.Length > 1 && N[0] == '+')
               N = intlPrefix + N.Substring(1);

            /****************************/
            /* if intlprefix+country    */
            /* then convert to areaprefix  */
            /* if not areaprefix        */
            /****************************/
            IntPref = intlPrefix + countryCode.ToString();
            // Country stripping must come before area stripping, because it turns the number into
            // areaPrefix plus area code, which the next step can then reduce to a local number.
            if (N.Length > IntPref.Length &&
                N.Substring(0, IntPref.Length) == IntPref)
               N = areaPrefix + N.Substring(IntPref.Length);

            /****************************/
            /* if areaprefix+areacode   */
            /* then convert to local    */
            /* if not local             */
            /****************************/
            AreaPref = areaPrefix + AreaCode;
            // An empty prefix matches any non-empty N here and in the tests below. For example, an
            // empty intlPrefix marks every number as international.
            if (N.Length > AreaPref.Length &&
                N.Substring(0, AreaPref.Length) == AreaPref)
               N = localPrefix + N.Substring(AreaPref.Length);

            /****************************/
            /* is it intenational,      */
            /* has area code?           */
            /****************************/
            isInternational = false;
            // A number that still starts with intlPrefix after both reductions is one for a
            // country other than countryCode.
            if (N.Length > intlPrefix.Length &&
                N.Substring(0, intlPrefix.Length) == intlPrefix)
               isInternational = true;
            // Starting from isInternational means every international number also counts as having
            // an area code.
            hasAreaCode = isInternational;
            if (N.Length > areaPrefix.Length &&
                N.Substring(0, areaPrefix.Length) == areaPrefix)
               hasAreaCode = true;

            /****************************/
            /* hey? for whatever reason */
            /*  n is zero length?!?     */
            /****************************/
            if (N.Length == 0)
               return string.Empty;

         }
         catch
         {
            // On any exception the trimmed input is returned unchanged, with its plus sign and
            // punctuation, and the flags keep whatever value they had reached.
            N = number;
         }
         /******************************/
         /* debug                      */
         /******************************/
         System.Diagnostics.Trace.WriteLineIf(NcidMessagesSwitch.TraceVerbose,
            "PhoneNumber " + number + " -> " + N);

         /****************/
         /* fine         */
         /****************/
         return N;
      }

      /***********************/
      /* special convert     */
      /* methods             */
      /***********************/
      public override string ToString()
      {
         // This returns the reduced form, not the text passed to the constructor.
         return phoneNumber;
      }

      /***********************/
      /* special convert     */
      /* methods             */
      /***********************/
      public string ToString(int Length)
      {
         // PadRight adds spaces up to Length but never shortens a longer number. A negative Length
         // throws ArgumentOutOfRangeException.
         return phoneNumber.PadRight(Length);
      }
   }
}
