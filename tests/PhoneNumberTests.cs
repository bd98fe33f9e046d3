/*
 * Checks the dialling rules that PhoneNumber reads from the telephony settings in the Windows
 * registry, how numbers are reduced against those prefixes and codes, and the order in which phone
 * book entries sort. For tests that skip the registry, Client.Dialling gives the five values in
 * the order the first test lists them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using ncid.Net.PhoneNumbers;
using Xunit;

namespace ncid.Net.Tests
{
    public class PhoneNumberTests
    {
        const string telephony = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Telephony";

        [Fact]
        public void DiallingRulesComeFromTheTelephonyLocationInTheRegistry()
        {
            // CurrentId selects Location2 under the machine key, and the area code still reads
            // back as 203 even though it carries trailing NULs.
            RegistryKey locations = Registry.LocalMachine.CreateSubKey(telephony + @"\Locations");
            locations.SetValue("CurrentId", 2, RegistryValueKind.DWord);
            RegistryKey location = locations.CreateSubKey("Location2");
            location.SetValue("AreaCode", "203\0\0");
            location.SetValue("Country", 1, RegistryValueKind.DWord);
            location.SetValue("OutsideAccess", "");
            location.SetValue("LongDistanceAccess", "");
            location.SetValue("InternationalCarrierCode", "");
            RegistryKey country = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).CreateSubKey(telephony + @"\Country List\1");
            // The digits before the letters in each rule give a prefix: 011 for international, 1
            // for long distance, and none for the same area.
            country.SetValue("InternationalRule", "011EFG");
            country.SetValue("LongDistanceRule", "1FG");
            country.SetValue("SameAreaRule", "G");
            Registry.CurrentUser.CreateSubKey(telephony + @"\Locations\Location2");
            try
            {
                PhoneNumber.InitFromRegistry();

                Assert.Equal(new[] { "011", "1", "1", "203", "" },
                    new[] { PhoneNumber.IntlPrefix, PhoneNumber.CountryCode, PhoneNumber.AreaPrefix, PhoneNumber.AreaCode, PhoneNumber.LocalPrefix });
                // Country 1 and area 203 match the location and the local prefix is empty, so only
                // the local number is left.
                Assert.Equal("5550100", new PhoneNumber("+1 (203) 555-0100").ToString());

                // Without the user's location key and the outside access value, the same rules.
                Registry.CurrentUser.DeleteSubKeyTree(telephony);
                location.DeleteValue("OutsideAccess");
                // Other values are set first to show that InitFromRegistry replaces them.
                Client.Dialling("9", "0", "9", "9", "9");
                PhoneNumber.InitFromRegistry();

                Assert.Equal(new[] { "011", "1", "1", "203", "" },
                    new[] { PhoneNumber.IntlPrefix, PhoneNumber.CountryCode, PhoneNumber.AreaPrefix, PhoneNumber.AreaCode, PhoneNumber.LocalPrefix });
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(telephony);
                // False lets the delete pass when the user key is already gone.
                Registry.CurrentUser.DeleteSubKeyTree(telephony, false);
            }
        }

        [Fact]
        public void NumbersReduceByThePrefixesAndCodes()
        {
            // Local prefix 9 goes before numbers in the home area.
            Client.Dialling("011", "1", "1", "203", "9");

            PhoneNumber local = new PhoneNumber("1-203-555-0100");
            PhoneNumber viaInternational = new PhoneNumber("+1 203 555 0100");
            PhoneNumber longDistance = new PhoneNumber("1 (312) 555-0100");
            PhoneNumber abroad = new PhoneNumber("+44 20 7946 0000");
            PhoneNumber plain = new PhoneNumber("555-0101");

            // Numbers in the own area, written in long-distance or international form, become 9
            // plus the local number. Another area keeps 1 and its area code, another country gets
            // 011 and its country code, and a bare local number is kept.
            Assert.Equal(new[] { "95550100", "95550100", "13125550100", "01144207946 0000".Replace(" ", ""), "5550101" },
                new[] { local, viaInternational, longDistance, abroad, plain }.Select(n => n.ToString()));
            Assert.Equal(new[] { false, true, true, false }, new[] { local.HasAreaCode, longDistance.HasAreaCode, abroad.HasAreaCode, plain.HasAreaCode });
            Assert.True(abroad.IsInternational);
            // Text with no digits gives an empty number.
            Assert.Equal("", new PhoneNumber("n/a").ToString());
        }

        [Fact]
        public void PhoneBookEntriesSortByNameThenNumber()
        {
            List<PhoneBookEntry> entries = new List<PhoneBookEntry> { new PhoneBookEntry("Bob", "2"), new PhoneBookEntry("Ann", "9"), new PhoneBookEntry("Ann", "1") };

            entries.Sort();

            Assert.Equal(new[] { "Ann 1", "Ann 9", "Bob 2" }, entries.Select(e => e.Name + " " + e.Number));
        }
    }
}
