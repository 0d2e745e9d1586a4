/*
 * Defines a catalogue of property keys as the enum PKEY, with one member per key. Each member has
 * an explicit integer value, running without gaps from 0 to 788. Every member except the first
 * carries a DEVPROPKEY attribute with four arguments: a dotted name string or null, a CLR type or
 * null, a format identifier, and an integer. The format identifier is given either as a literal
 * GUID string or as a member of DEVPROPKEY_FORMAT. Members up to Volume_IsRoot have a "System."
 * name string, and the members from NAME onward pass null for the name instead.
 */
namespace System.Native.DeviceManagement {
    using System.Native.DeviceManagement.Headers;

    /// <summary>
    /// Unrecognized is 0 and has no attribute, so default(PKEY) and any zero-initialised PKEY field
    /// read as Unrecognized and carry no key data. All other members pair a format identifier with
    /// an integer, and one identifier may recur with different integers (for example Contact_Gender
    /// and Contact_GenderValue use 100 and 101). Member names do not always match the attribute's
    /// name string; Devices_IsConnected carries "System.Devices.Connected", so lookups by name
    /// string must read the attribute rather than the enum name. Because the values are explicit,
    /// renumbering a member changes what every stored integer means, so new members need a new
    /// number.
    /// </summary>
    public enum PKEY {
        /// <summary>0</summary>
        Unrecognized = 0,

        /// <summary>System.Audio.ChannelCount</summary>
        [DEVPROPKEY("System.Audio.ChannelCount", typeof(uint), DEVPROPKEY_FORMAT.FMTID_AudioSummaryInformation, 7)]
        Audio_ChannelCount = 1,

        /// <summary>System.Audio.Compression</summary>
        [DEVPROPKEY("System.Audio.Compression", typeof(string), DEVPROPKEY_FORMAT.FMTID_AudioSummaryInformation, 10)]
        Audio_Compression = 2,

        /// <summary>System.Audio.EncodingBitrate</summary>
        [DEVPROPKEY("System.Audio.EncodingBitrate", typeof(uint), DEVPROPKEY_FORMAT.FMTID_AudioSummaryInformation, 4)]
        Audio_EncodingBitrate = 3,

        /// <summary>System.Audio.Format</summary>
        [DEVPROPKEY("System.Audio.Format", typeof(string), DEVPROPKEY_FORMAT.FMTID_AudioSummaryInformation, 2)]
        Audio_Format = 4,

        /// <summary>System.Audio.IsVariableBitRate</summary>
        [DEVPROPKEY("System.Audio.IsVariableBitRate", typeof(bool), "{E6822FEE-8C17-4D62-823C-8E9CFCBD1D5C}", 100)]
        Audio_IsVariableBitRate = 5,

        /// <summary>System.Audio.PeakValue</summary>
        [DEVPROPKEY("System.Audio.PeakValue", typeof(uint), "{2579E5D0-1116-4084-BD9A-9B4F7CB4DF5E}", 100)]
        Audio_PeakValue = 6,

        /// <summary>System.Audio.SampleRate</summary>
        [DEVPROPKEY("System.Audio.SampleRate", typeof(uint), DEVPROPKEY_FORMAT.FMTID_AudioSummaryInformation, 5)]
        Audio_SampleRate = 7,

        /// <summary>System.Audio.SampleSize</summary>
        [DEVPROPKEY("System.Audio.SampleSize", typeof(uint), DEVPROPKEY_FORMAT.FMTID_AudioSummaryInformation, 6)]
        Audio_SampleSize = 8,

        /// <summary>System.Audio.StreamName</summary>
        [DEVPROPKEY("System.Audio.StreamName", typeof(string), DEVPROPKEY_FORMAT.FMTID_AudioSummaryInformation, 9)]
        Audio_StreamName = 9,

        /// <summary>System.Audio.StreamNumber</summary>
        [DEVPROPKEY("System.Audio.StreamNumber", typeof(ushort), DEVPROPKEY_FORMAT.FMTID_AudioSummaryInformation, 8)]
        Audio_StreamNumber = 10,

        /// <summary>System.Calendar.Duration</summary>
        [DEVPROPKEY("System.Calendar.Duration", typeof(string), "{293CA35A-09AA-4DD2-B180-1FE245728A52}", 100)]
        Calendar_Duration = 11,

        /// <summary>System.Calendar.IsOnline</summary>
        [DEVPROPKEY("System.Calendar.IsOnline", typeof(bool), "{BFEE9149-E3E2-49A7-A862-C05988145CEC}", 100)]
        Calendar_IsOnline = 12,

        /// <summary>System.Calendar.IsRecurring</summary>
        [DEVPROPKEY("System.Calendar.IsRecurring", typeof(bool), "{315B9C8D-80A9-4EF9-AE16-8E746DA51D70}", 100)]
        Calendar_IsRecurring = 13,

        /// <summary>System.Calendar.Location</summary>
        [DEVPROPKEY("System.Calendar.Location", typeof(string), "{F6272D18-CECC-40B1-B26A-3911717AA7BD}", 100)]
        Calendar_Location = 14,

        /// <summary>System.Calendar.OptionalAttendeeAddresses</summary>
        [DEVPROPKEY("System.Calendar.OptionalAttendeeAddresses", typeof(string[]), "{D55BAE5A-3892-417A-A649-C6AC5AAAEAB3}", 100)]
        Calendar_OptionalAttendeeAddresses = 15,

        /// <summary>System.Calendar.OptionalAttendeeNames</summary>
        [DEVPROPKEY("System.Calendar.OptionalAttendeeNames", typeof(string[]), "{09429607-582D-437F-84C3-DE93A2B24C3C}", 100)]
        Calendar_OptionalAttendeeNames = 16,

        /// <summary>System.Calendar.OrganizerAddress</summary>
        [DEVPROPKEY("System.Calendar.OrganizerAddress", typeof(string), "{744C8242-4DF5-456C-AB9E-014EFB9021E3}", 100)]
        Calendar_OrganizerAddress = 17,

        /// <summary>System.Calendar.OrganizerName</summary>
        [DEVPROPKEY("System.Calendar.OrganizerName", typeof(string), "{AAA660F9-9865-458E-B484-01BC7FE3973E}", 100)]
        Calendar_OrganizerName = 18,

        /// <summary>System.Calendar.ReminderTime</summary>
        [DEVPROPKEY("System.Calendar.ReminderTime", typeof(DateTime), "{72FC5BA4-24F9-4011-9F3F-ADD27AFAD818}", 100)]
        Calendar_ReminderTime = 19,

        /// <summary>System.Calendar.RequiredAttendeeAddresses</summary>
        [DEVPROPKEY("System.Calendar.RequiredAttendeeAddresses", typeof(string[]), "{0BA7D6C3-568D-4159-AB91-781A91FB71E5}", 100)]
        Calendar_RequiredAttendeeAddresses = 20,

        /// <summary>System.Calendar.RequiredAttendeeNames</summary>
        [DEVPROPKEY("System.Calendar.RequiredAttendeeNames", typeof(string[]), "{B33AF30B-F552-4584-936C-CB93E5CDA29F}", 100)]
        Calendar_RequiredAttendeeNames = 21,

        /// <summary>System.Calendar.Resources</summary>
        [DEVPROPKEY("System.Calendar.Resources", typeof(string[]), "{00F58A38-C54B-4C40-8696-97235980EAE1}", 100)]
        Calendar_Resources = 22,

        /// <summary>System.Calendar.ResponseStatus</summary>
        [DEVPROPKEY("System.Calendar.ResponseStatus", typeof(ushort), "{188C1F91-3C40-4132-9EC5-D8B03B72A8A2}", 100)]
        Calendar_ResponseStatus = 23,

        /// <summary>System.Calendar.ShowTimeAs</summary>
        [DEVPROPKEY("System.Calendar.ShowTimeAs", typeof(ushort), "{5BF396D4-5EB2-466F-BDE9-2FB3F2361D6E}", 100)]
        Calendar_ShowTimeAs = 24,

        /// <summary>System.Calendar.ShowTimeAsText</summary>
        [DEVPROPKEY("System.Calendar.ShowTimeAsText", typeof(string), "{53DA57CF-62C0-45C4-81DE-7610BCEFD7F5}", 100)]
        Calendar_ShowTimeAsText = 25,

        /// <summary>System.Communication.AccountName</summary>
        [DEVPROPKEY("System.Communication.AccountName", typeof(string), "{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}", 9)]
        Communication_AccountName = 26,

        /// <summary>System.Communication.DateItemExpires</summary>
        [DEVPROPKEY("System.Communication.DateItemExpires", typeof(DateTime), "{428040AC-A177-4C8A-9760-F6F761227F9A}", 100)]
        Communication_DateItemExpires = 27,

        /// <summary>System.Communication.FollowupIconIndex</summary>
        [DEVPROPKEY("System.Communication.FollowupIconIndex", typeof(int), "{83A6347E-6FE4-4F40-BA9C-C4865240D1F4}", 100)]
        Communication_FollowupIconIndex = 28,

        /// <summary>System.Communication.HeaderItem</summary>
        [DEVPROPKEY("System.Communication.HeaderItem", typeof(bool), "{C9C34F84-2241-4401-B607-BD20ED75AE7F}", 100)]
        Communication_HeaderItem = 29,

        /// <summary>System.Communication.PolicyTag</summary>
        [DEVPROPKEY("System.Communication.PolicyTag", typeof(string), "{EC0B4191-AB0B-4C66-90B6-C6637CDEBBAB}", 100)]
        Communication_PolicyTag = 30,

        /// <summary>System.Communication.SecurityFlags</summary>
        [DEVPROPKEY("System.Communication.SecurityFlags", typeof(int), "{8619A4B6-9F4D-4429-8C0F-B996CA59E335}", 100)]
        Communication_SecurityFlags = 31,

        /// <summary>System.Communication.Suffix</summary>
        [DEVPROPKEY("System.Communication.Suffix", typeof(string), "{807B653A-9E91-43EF-8F97-11CE04EE20C5}", 100)]
        Communication_Suffix = 32,

        /// <summary>System.Communication.TaskStatus</summary>
        [DEVPROPKEY("System.Communication.TaskStatus", typeof(ushort), "{BE1A72C6-9A1D-46B7-AFE7-AFAF8CEF4999}", 100)]
        Communication_TaskStatus = 33,

        /// <summary>System.Communication.TaskStatusText</summary>
        [DEVPROPKEY("System.Communication.TaskStatusText", typeof(string), "{A6744477-C237-475B-A075-54F34498292A}", 100)]
        Communication_TaskStatusText = 34,

        /// <summary>System.Computer.DecoratedFreeSpace</summary>
        [DEVPROPKEY("System.Computer.DecoratedFreeSpace", typeof(ulong[]), DEVPROPKEY_FORMAT.FMTID_Volume, 7)]
        Computer_DecoratedFreeSpace = 35,

        /// <summary>System.Contact.Anniversary</summary>
        [DEVPROPKEY("System.Contact.Anniversary", typeof(DateTime), "{9AD5BADB-CEA7-4470-A03D-B84E51B9949E}", 100)]
        Contact_Anniversary = 36,

        /// <summary>System.Contact.AssistantName</summary>
        [DEVPROPKEY("System.Contact.AssistantName", typeof(string), "{CD102C9C-5540-4A88-A6F6-64E4981C8CD1}", 100)]
        Contact_AssistantName = 37,

        /// <summary>System.Contact.AssistantTelephone</summary>
        [DEVPROPKEY("System.Contact.AssistantTelephone", typeof(string), "{9A93244D-A7AD-4FF8-9B99-45EE4CC09AF6}", 100)]
        Contact_AssistantTelephone = 38,

        /// <summary>System.Contact.Birthday</summary>
        [DEVPROPKEY("System.Contact.Birthday", typeof(DateTime), "{176DC63C-2688-4E89-8143-A347800F25E9}", 47)]
        Contact_Birthday = 39,

        /// <summary>System.Contact.BusinessAddress</summary>
        [DEVPROPKEY("System.Contact.BusinessAddress", typeof(string), "{730FB6DD-CF7C-426B-A03F-BD166CC9EE24}", 100)]
        Contact_BusinessAddress = 40,

        /// <summary>System.Contact.BusinessAddressCity</summary>
        [DEVPROPKEY("System.Contact.BusinessAddressCity", typeof(string), "{402B5934-EC5A-48C3-93E6-85E86A2D934E}", 100)]
        Contact_BusinessAddressCity = 41,

        /// <summary>System.Contact.BusinessAddressCountry</summary>
        [DEVPROPKEY("System.Contact.BusinessAddressCountry", typeof(string), "{B0B87314-FCF6-4FEB-8DFF-A50DA6AF561C}", 100)]
        Contact_BusinessAddressCountry = 42,

        /// <summary>System.Contact.BusinessAddressPostalCode</summary>
        [DEVPROPKEY("System.Contact.BusinessAddressPostalCode", typeof(string), "{E1D4A09E-D758-4CD1-B6EC-34A8B5A73F80}", 100)]
        Contact_BusinessAddressPostalCode = 43,

        /// <summary>System.Contact.BusinessAddressPostOfficeBox</summary>
        [DEVPROPKEY("System.Contact.BusinessAddressPostOfficeBox", typeof(string), "{BC4E71CE-17F9-48D5-BEE9-021DF0EA5409}", 100)]
        Contact_BusinessAddressPostOfficeBox = 44,

        /// <summary>System.Contact.BusinessAddressState</summary>
        [DEVPROPKEY("System.Contact.BusinessAddressState", typeof(string), "{446F787F-10C4-41CB-A6C4-4D0343551597}", 100)]
        Contact_BusinessAddressState = 45,

        /// <summary>System.Contact.BusinessAddressStreet</summary>
        [DEVPROPKEY("System.Contact.BusinessAddressStreet", typeof(string), "{DDD1460F-C0BF-4553-8CE4-10433C908FB0}", 100)]
        Contact_BusinessAddressStreet = 46,

        /// <summary>System.Contact.BusinessFaxNumber</summary>
        [DEVPROPKEY("System.Contact.BusinessFaxNumber", typeof(string), "{91EFF6F3-2E27-42CA-933E-7C999FBE310B}", 100)]
        Contact_BusinessFaxNumber = 47,

        /// <summary>System.Contact.BusinessHomePage</summary>
        [DEVPROPKEY("System.Contact.BusinessHomePage", typeof(string), "{56310920-2491-4919-99CE-EADB06FAFDB2}", 100)]
        Contact_BusinessHomePage = 48,

        /// <summary>System.Contact.BusinessTelephone</summary>
        [DEVPROPKEY("System.Contact.BusinessTelephone", typeof(string), "{6A15E5A0-0A1E-4CD7-BB8C-D2F1B0C929BC}", 100)]
        Contact_BusinessTelephone = 49,

        /// <summary>System.Contact.CallbackTelephone</summary>
        [DEVPROPKEY("System.Contact.CallbackTelephone", typeof(string), "{BF53D1C3-49E0-4F7F-8567-5A821D8AC542}", 100)]
        Contact_CallbackTelephone = 50,

        /// <summary>System.Contact.CarTelephone</summary>
        [DEVPROPKEY("System.Contact.CarTelephone", typeof(string), "{8FDC6DEA-B929-412B-BA90-397A257465FE}", 100)]
        Contact_CarTelephone = 51,

        /// <summary>System.Contact.Children</summary>
        [DEVPROPKEY("System.Contact.Children", typeof(string[]), "{D4729704-8EF1-43EF-9024-2BD381187FD5}", 100)]
        Contact_Children = 52,

        /// <summary>System.Contact.CompanyMainTelephone</summary>
        [DEVPROPKEY("System.Contact.CompanyMainTelephone", typeof(string), "{8589E481-6040-473D-B171-7FA89C2708ED}", 100)]
        Contact_CompanyMainTelephone = 53,

        /// <summary>System.Contact.Department</summary>
        [DEVPROPKEY("System.Contact.Department", typeof(string), "{FC9F7306-FF8F-4D49-9FB6-3FFE5C0951EC}", 100)]
        Contact_Department = 54,

        /// <summary>System.Contact.EmailAddress</summary>
        [DEVPROPKEY("System.Contact.EmailAddress", typeof(string), "{F8FA7FA3-D12B-4785-8A4E-691A94F7A3E7}", 100)]
        Contact_EmailAddress = 55,

        /// <summary>System.Contact.EmailAddress2</summary>
        [DEVPROPKEY("System.Contact.EmailAddress2", typeof(string), "{38965063-EDC8-4268-8491-B7723172CF29}", 100)]
        Contact_EmailAddress2 = 56,

        /// <summary>System.Contact.EmailAddress3</summary>
        [DEVPROPKEY("System.Contact.EmailAddress3", typeof(string), "{644D37B4-E1B3-4BAD-B099-7E7C04966ACA}", 100)]
        Contact_EmailAddress3 = 57,

        /// <summary>System.Contact.EmailAddresses</summary>
        [DEVPROPKEY("System.Contact.EmailAddresses", typeof(string[]), "{84D8F337-981D-44B3-9615-C7596DBA17E3}", 100)]
        Contact_EmailAddresses = 58,

        /// <summary>System.Contact.EmailName</summary>
        [DEVPROPKEY("System.Contact.EmailName", typeof(string), "{CC6F4F24-6083-4BD4-8754-674D0DE87AB8}", 100)]
        Contact_EmailName = 59,

        /// <summary>System.Contact.FileAsName</summary>
        [DEVPROPKEY("System.Contact.FileAsName", typeof(string), "{F1A24AA7-9CA7-40F6-89EC-97DEF9FFE8DB}", 100)]
        Contact_FileAsName = 60,

        /// <summary>System.Contact.FirstName</summary>
        [DEVPROPKEY("System.Contact.FirstName", typeof(string), "{14977844-6B49-4AAD-A714-A4513BF60460}", 100)]
        Contact_FirstName = 61,

        /// <summary>System.Contact.FullName</summary>
        [DEVPROPKEY("System.Contact.FullName", typeof(string), "{635E9051-50A5-4BA2-B9DB-4ED056C77296}", 100)]
        Contact_FullName = 62,

        /// <summary>System.Contact.Gender</summary>
        [DEVPROPKEY("System.Contact.Gender", typeof(string), "{3C8CEE58-D4F0-4CF9-B756-4E5D24447BCD}", 100)]
        Contact_Gender = 63,

        /// <summary>System.Contact.GenderValue</summary>
        [DEVPROPKEY("System.Contact.GenderValue", typeof(ushort), "{3C8CEE58-D4F0-4CF9-B756-4E5D24447BCD}", 101)]
        Contact_GenderValue = 64,

        /// <summary>System.Contact.Hobbies</summary>
        [DEVPROPKEY("System.Contact.Hobbies", typeof(string[]), "{5DC2253F-5E11-4ADF-9CFE-910DD01E3E70}", 100)]
        Contact_Hobbies = 65,

        /// <summary>System.Contact.HomeAddress</summary>
        [DEVPROPKEY("System.Contact.HomeAddress", typeof(string), "{98F98354-617A-46B8-8560-5B1B64BF1F89}", 100)]
        Contact_HomeAddress = 66,

        /// <summary>System.Contact.HomeAddressCity</summary>
        [DEVPROPKEY("System.Contact.HomeAddressCity", typeof(string), "{176DC63C-2688-4E89-8143-A347800F25E9}", 65)]
        Contact_HomeAddressCity = 67,

        /// <summary>System.Contact.HomeAddressCountry</summary>
        [DEVPROPKEY("System.Contact.HomeAddressCountry", typeof(string), "{08A65AA1-F4C9-43DD-9DDF-A33D8E7EAD85}", 100)]
        Contact_HomeAddressCountry = 68,

        /// <summary>System.Contact.HomeAddressPostalCode</summary>
        [DEVPROPKEY("System.Contact.HomeAddressPostalCode", typeof(string), "{8AFCC170-8A46-4B53-9EEE-90BAE7151E62}", 100)]
        Contact_HomeAddressPostalCode = 69,

        /// <summary>System.Contact.HomeAddressPostOfficeBox</summary>
        [DEVPROPKEY("System.Contact.HomeAddressPostOfficeBox", typeof(string), "{7B9F6399-0A3F-4B12-89BD-4ADC51C918AF}", 100)]
        Contact_HomeAddressPostOfficeBox = 70,

        /// <summary>System.Contact.HomeAddressState</summary>
        [DEVPROPKEY("System.Contact.HomeAddressState", typeof(string), "{C89A23D0-7D6D-4EB8-87D4-776A82D493E5}", 100)]
        Contact_HomeAddressState = 71,

        /// <summary>System.Contact.HomeAddressStreet</summary>
        [DEVPROPKEY("System.Contact.HomeAddressStreet", typeof(string), "{0ADEF160-DB3F-4308-9A21-06237B16FA2A}", 100)]
        Contact_HomeAddressStreet = 72,

        /// <summary>System.Contact.HomeFaxNumber</summary>
        [DEVPROPKEY("System.Contact.HomeFaxNumber", typeof(string), "{660E04D6-81AB-4977-A09F-82313113AB26}", 100)]
        Contact_HomeFaxNumber = 73,

        /// <summary>System.Contact.HomeTelephone</summary>
        [DEVPROPKEY("System.Contact.HomeTelephone", typeof(string), "{176DC63C-2688-4E89-8143-A347800F25E9}", 20)]
        Contact_HomeTelephone = 74,

        /// <summary>System.Contact.IMAddress</summary>
        [DEVPROPKEY("System.Contact.IMAddress", typeof(string[]), "{D68DBD8A-3374-4B81-9972-3EC30682DB3D}", 100)]
        Contact_IMAddress = 75,

        /// <summary>System.Contact.Initials</summary>
        [DEVPROPKEY("System.Contact.Initials", typeof(string), "{F3D8F40D-50CB-44A2-9718-40CB9119495D}", 100)]
        Contact_Initials = 76,

        /// <summary>System.Contact.JA.CompanyNamePhonetic</summary>
        [DEVPROPKEY("System.Contact.JA.CompanyNamePhonetic", typeof(string), "{897B3694-FE9E-43E6-8066-260F590C0100}", 2)]
        Contact_JA_CompanyNamePhonetic = 77,

        /// <summary>System.Contact.JA.FirstNamePhonetic</summary>
        [DEVPROPKEY("System.Contact.JA.FirstNamePhonetic", typeof(string), "{897B3694-FE9E-43E6-8066-260F590C0100}", 3)]
        Contact_JA_FirstNamePhonetic = 78,

        /// <summary>System.Contact.JA.LastNamePhonetic</summary>
        [DEVPROPKEY("System.Contact.JA.LastNamePhonetic", typeof(string), "{897B3694-FE9E-43E6-8066-260F590C0100}", 4)]
        Contact_JA_LastNamePhonetic = 79,

        /// <summary>System.Contact.JobTitle</summary>
        [DEVPROPKEY("System.Contact.JobTitle", typeof(string), "{176DC63C-2688-4E89-8143-A347800F25E9}", 6)]
        Contact_JobTitle = 80,

        /// <summary>System.Contact.Label</summary>
        [DEVPROPKEY("System.Contact.Label", typeof(string), "{97B0AD89-DF49-49CC-834E-660974FD755B}", 100)]
        Contact_Label = 81,

        /// <summary>System.Contact.LastName</summary>
        [DEVPROPKEY("System.Contact.LastName", typeof(string), "{8F367200-C270-457C-B1D4-E07C5BCD90C7}", 100)]
        Contact_LastName = 82,

        /// <summary>System.Contact.MailingAddress</summary>
        [DEVPROPKEY("System.Contact.MailingAddress", typeof(string), "{C0AC206A-827E-4650-95AE-77E2BB74FCC9}", 100)]
        Contact_MailingAddress = 83,

        /// <summary>System.Contact.MiddleName</summary>
        [DEVPROPKEY("System.Contact.MiddleName", typeof(string), "{176DC63C-2688-4E89-8143-A347800F25E9}", 71)]
        Contact_MiddleName = 84,

        /// <summary>System.Contact.MobileTelephone</summary>
        [DEVPROPKEY("System.Contact.MobileTelephone", typeof(string), "{176DC63C-2688-4E89-8143-A347800F25E9}", 35)]
        Contact_MobileTelephone = 85,

        /// <summary>System.Contact.NickName</summary>
        [DEVPROPKEY("System.Contact.NickName", typeof(string), "{176DC63C-2688-4E89-8143-A347800F25E9}", 74)]
        Contact_NickName = 86,

        /// <summary>System.Contact.OfficeLocation</summary>
        [DEVPROPKEY("System.Contact.OfficeLocation", typeof(string), "{176DC63C-2688-4E89-8143-A347800F25E9}", 7)]
        Contact_OfficeLocation = 87,

        /// <summary>System.Contact.OtherAddress</summary>
        [DEVPROPKEY("System.Contact.OtherAddress", typeof(string), "{508161FA-313B-43D5-83A1-C1ACCF68622C}", 100)]
        Contact_OtherAddress = 88,

        /// <summary>System.Contact.OtherAddressCity</summary>
        [DEVPROPKEY("System.Contact.OtherAddressCity", typeof(string), "{6E682923-7F7B-4F0C-A337-CFCA296687BF}", 100)]
        Contact_OtherAddressCity = 89,

        /// <summary>System.Contact.OtherAddressCountry</summary>
        [DEVPROPKEY("System.Contact.OtherAddressCountry", typeof(string), "{8F167568-0AAE-4322-8ED9-6055B7B0E398}", 100)]
        Contact_OtherAddressCountry = 90,

        /// <summary>System.Contact.OtherAddressPostalCode</summary>
        [DEVPROPKEY("System.Contact.OtherAddressPostalCode", typeof(string), "{95C656C1-2ABF-4148-9ED3-9EC602E3B7CD}", 100)]
        Contact_OtherAddressPostalCode = 91,

        /// <summary>System.Contact.OtherAddressPostOfficeBox</summary>
        [DEVPROPKEY("System.Contact.OtherAddressPostOfficeBox", typeof(string), "{8B26EA41-058F-43F6-AECC-4035681CE977}", 100)]
        Contact_OtherAddressPostOfficeBox = 92,

        /// <summary>System.Contact.OtherAddressState</summary>
        [DEVPROPKEY("System.Contact.OtherAddressState", typeof(string), "{71B377D6-E570-425F-A170-809FAE73E54E}", 100)]
        Contact_OtherAddressState = 93,

        /// <summary>System.Contact.OtherAddressStreet</summary>
        [DEVPROPKEY("System.Contact.OtherAddressStreet", typeof(string), "{FF962609-B7D6-4999-862D-95180D529AEA}", 100)]
        Contact_OtherAddressStreet = 94,

        /// <summary>System.Contact.PagerTelephone</summary>
        [DEVPROPKEY("System.Contact.PagerTelephone", typeof(string), "{D6304E01-F8F5-4F45-8B15-D024A6296789}", 100)]
        Contact_PagerTelephone = 95,

        /// <summary>System.Contact.PersonalTitle</summary>
        [DEVPROPKEY("System.Contact.PersonalTitle", typeof(string), "{176DC63C-2688-4E89-8143-A347800F25E9}", 69)]
        Contact_PersonalTitle = 96,

        /// <summary>System.Contact.PrimaryAddressCity</summary>
        [DEVPROPKEY("System.Contact.PrimaryAddressCity", typeof(string), "{C8EA94F0-A9E3-4969-A94B-9C62A95324E0}", 100)]
        Contact_PrimaryAddressCity = 97,

        /// <summary>System.Contact.PrimaryAddressCountry</summary>
        [DEVPROPKEY("System.Contact.PrimaryAddressCountry", typeof(string), "{E53D799D-0F3F-466E-B2FF-74634A3CB7A4}", 100)]
        Contact_PrimaryAddressCountry = 98,

        /// <summary>System.Contact.PrimaryAddressPostalCode</summary>
        [DEVPROPKEY("System.Contact.PrimaryAddressPostalCode", typeof(string), "{18BBD425-ECFD-46EF-B612-7B4A6034EDA0}", 100)]
        Contact_PrimaryAddressPostalCode = 99,

        /// <summary>System.Contact.PrimaryAddressPostOfficeBox</summary>
        [DEVPROPKEY("System.Contact.PrimaryAddressPostOfficeBox", typeof(string), "{DE5EF3C7-46E1-484E-9999-62C5308394C1}", 100)]
        Contact_PrimaryAddressPostOfficeBox = 100,

        /// <summary>System.Contact.PrimaryAddressState</summary>
        [DEVPROPKEY("System.Contact.PrimaryAddressState", typeof(string), "{F1176DFE-7138-4640-8B4C-AE375DC70A6D}", 100)]
        Contact_PrimaryAddressState = 101,

        /// <summary>System.Contact.PrimaryAddressStreet</summary>
        [DEVPROPKEY("System.Contact.PrimaryAddressStreet", typeof(string), "{63C25B20-96BE-488F-8788-C09C407AD812}", 100)]
        Contact_PrimaryAddressStreet = 102,

        /// <summary>System.Contact.PrimaryEmailAddress</summary>
        [DEVPROPKEY("System.Contact.PrimaryEmailAddress", typeof(string), "{176DC63C-2688-4E89-8143-A347800F25E9}", 48)]
        Contact_PrimaryEmailAddress = 103,

        /// <summary>System.Contact.PrimaryTelephone</summary>
        [DEVPROPKEY("System.Contact.PrimaryTelephone", typeof(string), "{176DC63C-2688-4E89-8143-A347800F25E9}", 25)]
        Contact_PrimaryTelephone = 104,

        /// <summary>System.Contact.Profession</summary>
        [DEVPROPKEY("System.Contact.Profession", typeof(string), "{7268AF55-1CE4-4F6E-A41F-B6E4EF10E4A9}", 100)]
        Contact_Profession = 105,

        /// <summary>System.Contact.SpouseName</summary>
        [DEVPROPKEY("System.Contact.SpouseName", typeof(string), "{9D2408B6-3167-422B-82B0-F583B7A7CFE3}", 100)]
        Contact_SpouseName = 106,

        /// <summary>System.Contact.Suffix</summary>
        [DEVPROPKEY("System.Contact.Suffix", typeof(string), "{176DC63C-2688-4E89-8143-A347800F25E9}", 73)]
        Contact_Suffix = 107,

        /// <summary>System.Contact.TelexNumber</summary>
        [DEVPROPKEY("System.Contact.TelexNumber", typeof(string), "{C554493C-C1F7-40C1-A76C-EF8C0614003E}", 100)]
        Contact_TelexNumber = 108,

        /// <summary>System.Contact.TTYTDDTelephone</summary>
        [DEVPROPKEY("System.Contact.TTYTDDTelephone", typeof(string), "{AAF16BAC-2B55-45E6-9F6D-415EB94910DF}", 100)]
        Contact_TTYTDDTelephone = 109,

        /// <summary>System.Contact.WebPage</summary>
        [DEVPROPKEY("System.Contact.WebPage", typeof(string), "{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}", 18)]
        Contact_WebPage = 110,

        /// <summary>System.AcquisitionID</summary>
        [DEVPROPKEY("System.AcquisitionID", typeof(int), "{65A98875-3C80-40AB-ABBC-EFDAF77DBEE2}", 100)]
        AcquisitionID = 111,

        /// <summary>System.ApplicationName</summary>
        [DEVPROPKEY("System.ApplicationName", typeof(string), DEVPROPKEY_FORMAT.FMTID_SummaryInformation, 18)]
        ApplicationName = 112,

        /// <summary>System.Author</summary>
        [DEVPROPKEY("System.Author", typeof(string[]), DEVPROPKEY_FORMAT.FMTID_SummaryInformation, 4)]
        Author = 113,

        /// <summary>System.Capacity</summary>
        [DEVPROPKEY("System.Capacity", typeof(ulong), DEVPROPKEY_FORMAT.FMTID_Volume, 3)]
        Capacity = 114,

        /// <summary>System.Category</summary>
        [DEVPROPKEY("System.Category", typeof(string[]), DEVPROPKEY_FORMAT.FMTID_DocumentSummaryInformation, 2)]
        Category = 115,

        /// <summary>System.Comment</summary>
        [DEVPROPKEY("System.Comment", typeof(string), DEVPROPKEY_FORMAT.FMTID_SummaryInformation, 6)]
        Comment = 116,

        /// <summary>System.Company</summary>
        [DEVPROPKEY("System.Company", typeof(string), DEVPROPKEY_FORMAT.FMTID_DocumentSummaryInformation, 15)]
        Company = 117,

        /// <summary>System.ComputerName</summary>
        [DEVPROPKEY("System.ComputerName", typeof(string), DEVPROPKEY_FORMAT.FMTID_ShellDetails, 5)]
        ComputerName = 118,

        /// <summary>System.ContainedItems</summary>
        [DEVPROPKEY("System.ContainedItems", typeof(Guid[]), DEVPROPKEY_FORMAT.FMTID_ShellDetails, 29)]
        ContainedItems = 119,

        /// <summary>System.ContentStatus</summary>
        [DEVPROPKEY("System.ContentStatus", typeof(string), DEVPROPKEY_FORMAT.FMTID_DocumentSummaryInformation, 27)]
        ContentStatus = 120,

        /// <summary>System.ContentType</summary>
        [DEVPROPKEY("System.ContentType", typeof(string), DEVPROPKEY_FORMAT.FMTID_DocumentSummaryInformation, 26)]
        ContentType = 121,

        /// <summary>System.Copyright</summary>
        [DEVPROPKEY("System.Copyright", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 11)]
        Copyright = 122,

        /// <summary>System.DateAccessed</summary>
        [DEVPROPKEY("System.DateAccessed", typeof(DateTime), DEVPROPKEY_FORMAT.FMTID_Storage, 16)]
        DateAccessed = 123,

        /// <summary>System.DateAcquired</summary>
        [DEVPROPKEY("System.DateAcquired", typeof(DateTime), "{2CBAA8F5-D81F-47CA-B17A-F8D822300131}", 100)]
        DateAcquired = 124,

        /// <summary>System.DateArchived</summary>
        [DEVPROPKEY("System.DateArchived", typeof(DateTime), "{43F8D7B7-A444-4F87-9383-52271C9B915C}", 100)]
        DateArchived = 125,

        /// <summary>System.DateCompleted</summary>
        [DEVPROPKEY("System.DateCompleted", typeof(DateTime), "{72FAB781-ACDA-43E5-B155-B2434F85E678}", 100)]
        DateCompleted = 126,

        /// <summary>System.DateCreated</summary>
        [DEVPROPKEY("System.DateCreated", typeof(DateTime), DEVPROPKEY_FORMAT.FMTID_Storage, 15)]
        DateCreated = 127,

        /// <summary>System.DateImported</summary>
        [DEVPROPKEY("System.DateImported", typeof(DateTime), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 18258)]
        DateImported = 128,

        /// <summary>System.DateModified</summary>
        [DEVPROPKEY("System.DateModified", typeof(DateTime), DEVPROPKEY_FORMAT.FMTID_Storage, 14)]
        DateModified = 129,

        /// <summary>System.DueDate</summary>
        [DEVPROPKEY("System.DueDate", typeof(DateTime), "{3F8472B5-E0AF-4DB2-8071-C53FE76AE7CE}", 100)]
        DueDate = 130,

        /// <summary>System.EndDate</summary>
        [DEVPROPKEY("System.EndDate", typeof(DateTime), "{C75FAA05-96FD-49E7-9CB4-9F601082D553}", 100)]
        EndDate = 131,

        /// <summary>System.FileAllocationSize</summary>
        [DEVPROPKEY("System.FileAllocationSize", typeof(ulong), DEVPROPKEY_FORMAT.FMTID_Storage, 18)]
        FileAllocationSize = 132,

        /// <summary>System.FileAttributes</summary>
        [DEVPROPKEY("System.FileAttributes", typeof(uint), DEVPROPKEY_FORMAT.FMTID_Storage, 13)]
        FileAttributes = 133,

        /// <summary>System.FileCount</summary>
        [DEVPROPKEY("System.FileCount", typeof(ulong), DEVPROPKEY_FORMAT.FMTID_ShellDetails, 12)]
        FileCount = 134,

        /// <summary>System.FileDescription</summary>
        [DEVPROPKEY("System.FileDescription", typeof(string), DEVPROPKEY_FORMAT.PSFMTID_VERSION, 3)]
        FileDescription = 135,

        /// <summary>System.FileExtension</summary>
        [DEVPROPKEY("System.FileExtension", typeof(string), "{E4F10A3C-49E6-405D-8288-A23BD4EEAA6C}", 100)]
        FileExtension = 136,

        /// <summary>System.FileFRN</summary>
        [DEVPROPKEY("System.FileFRN", typeof(ulong), DEVPROPKEY_FORMAT.FMTID_Storage, 21)]
        FileFRN = 137,

        /// <summary>System.FileName</summary>
        [DEVPROPKEY("System.FileName", typeof(string), "{41CF5AE0-F75A-4806-BD87-59C7D9248EB9}", 100)]
        FileName = 138,

        /// <summary>System.FileOwner</summary>
        [DEVPROPKEY("System.FileOwner", typeof(string), DEVPROPKEY_FORMAT.FMTID_Misc, 4)]
        FileOwner = 139,

        /// <summary>System.FileVersion</summary>
        [DEVPROPKEY("System.FileVersion", typeof(string), DEVPROPKEY_FORMAT.PSFMTID_VERSION, 4)]
        FileVersion = 140,

        /// <summary>System.FindData</summary>
        [DEVPROPKEY("System.FindData", typeof(byte[]), DEVPROPKEY_FORMAT.FMTID_ShellDetails, 0)]
        FindData = 141,

        /// <summary>System.FlagColor</summary>
        [DEVPROPKEY("System.FlagColor", typeof(ushort), "{67DF94DE-0CA7-4D6F-B792-053A3E4F03CF}", 100)]
        FlagColor = 142,

        /// <summary>System.FlagColorText</summary>
        [DEVPROPKEY("System.FlagColorText", typeof(string), "{45EAE747-8E2A-40AE-8CBF-CA52ABA6152A}", 100)]
        FlagColorText = 143,

        /// <summary>System.FlagStatus</summary>
        [DEVPROPKEY("System.FlagStatus", typeof(int), "{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}", 12)]
        FlagStatus = 144,

        /// <summary>System.FlagStatusText</summary>
        [DEVPROPKEY("System.FlagStatusText", typeof(string), "{DC54FD2E-189D-4871-AA01-08C2F57A4ABC}", 100)]
        FlagStatusText = 145,

        /// <summary>System.FreeSpace</summary>
        [DEVPROPKEY("System.FreeSpace", typeof(ulong), DEVPROPKEY_FORMAT.FMTID_Volume, 2)]
        FreeSpace = 146,

        /// <summary>System.FullText</summary>
        [DEVPROPKEY("System.FullText", typeof(string), "{1E3EE840-BC2B-476C-8237-2ACD1A839B22}", 6)]
        FullText = 147,

        /// <summary>System.Identity</summary>
        [DEVPROPKEY("System.Identity", typeof(string), "{A26F4AFC-7346-4299-BE47-EB1AE613139F}", 100)]
        Identity = 148,

        /// <summary>System.Identity.Blob</summary>
        [DEVPROPKEY("System.Identity.Blob", typeof(BLOB), "{8C3B93A4-BAED-1A83-9A32-102EE313F6EB}", 100)]
        Identity_Blob = 149,

        /// <summary>System.Identity.DisplayName</summary>
        [DEVPROPKEY("System.Identity.DisplayName", typeof(string), "{7D683FC9-D155-45A8-BB1F-89D19BCB792F}", 100)]
        Identity_DisplayName = 150,

        /// <summary>System.Identity.IsMeIdentity</summary>
        [DEVPROPKEY("System.Identity.IsMeIdentity", typeof(bool), "{A4108708-09DF-4377-9DFC-6D99986D5A67}", 100)]
        Identity_IsMeIdentity = 151,

        /// <summary>System.Identity.PrimaryEmailAddress</summary>
        [DEVPROPKEY("System.Identity.PrimaryEmailAddress", typeof(string), "{FCC16823-BAED-4F24-9B32-A0982117F7FA}", 100)]
        Identity_PrimaryEmailAddress = 152,

        /// <summary>System.Identity.ProviderID</summary>
        [DEVPROPKEY("System.Identity.ProviderID", typeof(Guid), "{74A7DE49-FA11-4D3D-A006-DB7E08675916}", 100)]
        Identity_ProviderID = 153,

        /// <summary>System.Identity.UniqueID</summary>
        [DEVPROPKEY("System.Identity.UniqueID", typeof(string), "{E55FC3B0-2B60-4220-918E-B21E8BF16016}", 100)]
        Identity_UniqueID = 154,

        /// <summary>System.Identity.UserName</summary>
        [DEVPROPKEY("System.Identity.UserName", typeof(string), "{C4322503-78CA-49C6-9ACC-A68E2AFD7B6B}", 100)]
        Identity_UserName = 155,

        /// <summary>System.IdentityProvider.Name</summary>
        [DEVPROPKEY("System.IdentityProvider.Name", typeof(string), "{B96EFF7B-35CA-4A35-8607-29E3A54C46EA}", 100)]
        IdentityProvider_Name = 156,

        /// <summary>System.IdentityProvider.Picture</summary>
        [DEVPROPKEY("System.IdentityProvider.Picture", typeof(string), "{2425166F-5642-4864-992F-98FD98F294C3}", 100)]
        IdentityProvider_Picture = 157,

        /// <summary>System.ImageParsingName</summary>
        [DEVPROPKEY("System.ImageParsingName", typeof(string[]), "{D7750EE0-C6A4-48EC-B53E-B87B52E6D073}", 100)]
        ImageParsingName = 158,

        /// <summary>System.Importance</summary>
        [DEVPROPKEY("System.Importance", typeof(int), "{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}", 11)]
        Importance = 159,

        /// <summary>System.ImportanceText</summary>
        [DEVPROPKEY("System.ImportanceText", typeof(string), "{A3B29791-7713-4E1D-BB40-17DB85F01831}", 100)]
        ImportanceText = 160,

        /// <summary>System.IsAttachment</summary>
        [DEVPROPKEY("System.IsAttachment", typeof(bool), "{F23F425C-71A1-4FA8-922F-678EA4A60408}", 100)]
        IsAttachment = 161,

        /// <summary>System.IsDefaultNonOwnerSaveLocation</summary>
        [DEVPROPKEY("System.IsDefaultNonOwnerSaveLocation", typeof(bool), "{5D76B67F-9B3D-44BB-B6AE-25DA4F638A67}", 5)]
        IsDefaultNonOwnerSaveLocation = 162,

        /// <summary>System.IsDefaultSaveLocation</summary>
        [DEVPROPKEY("System.IsDefaultSaveLocation", typeof(bool), "{5D76B67F-9B3D-44BB-B6AE-25DA4F638A67}", 3)]
        IsDefaultSaveLocation = 163,

        /// <summary>System.IsDeleted</summary>
        [DEVPROPKEY("System.IsDeleted", typeof(bool), "{5CDA5FC8-33EE-4FF3-9094-AE7BD8868C4D}", 100)]
        IsDeleted = 164,

        /// <summary>System.IsEncrypted</summary>
        [DEVPROPKEY("System.IsEncrypted", typeof(bool), "{90E5E14E-648B-4826-B2AA-ACAF790E3513}", 10)]
        IsEncrypted = 165,

        /// <summary>System.IsFlagged</summary>
        [DEVPROPKEY("System.IsFlagged", typeof(bool), "{5DA84765-E3FF-4278-86B0-A27967FBDD03}", 100)]
        IsFlagged = 166,

        /// <summary>System.IsFlaggedComplete</summary>
        [DEVPROPKEY("System.IsFlaggedComplete", typeof(bool), "{A6F360D2-55F9-48DE-B909-620E090A647C}", 100)]
        IsFlaggedComplete = 167,

        /// <summary>System.IsIncomplete</summary>
        [DEVPROPKEY("System.IsIncomplete", typeof(bool), "{346C8BD1-2E6A-4C45-89A4-61B78E8E700F}", 100)]
        IsIncomplete = 168,

        /// <summary>System.IsLocationSupported</summary>
        [DEVPROPKEY("System.IsLocationSupported", typeof(bool), "{5D76B67F-9B3D-44BB-B6AE-25DA4F638A67}", 8)]
        IsLocationSupported = 169,

        /// <summary>System.IsPinnedToNameSpaceTree</summary>
        [DEVPROPKEY("System.IsPinnedToNameSpaceTree", typeof(bool), "{5D76B67F-9B3D-44BB-B6AE-25DA4F638A67}", 2)]
        IsPinnedToNameSpaceTree = 170,

        /// <summary>System.IsRead</summary>
        [DEVPROPKEY("System.IsRead", typeof(bool), "{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}", 10)]
        IsRead = 171,

        /// <summary>System.IsSearchOnlyItem</summary>
        [DEVPROPKEY("System.IsSearchOnlyItem", typeof(bool), "{5D76B67F-9B3D-44BB-B6AE-25DA4F638A67}", 4)]
        IsSearchOnlyItem = 172,

        /// <summary>System.IsSendToTarget</summary>
        [DEVPROPKEY("System.IsSendToTarget", typeof(bool), DEVPROPKEY_FORMAT.FMTID_ShellDetails, 33)]
        IsSendToTarget = 173,

        /// <summary>System.IsShared</summary>
        [DEVPROPKEY("System.IsShared", typeof(bool), "{EF884C5B-2BFE-41BB-AAE5-76EEDF4F9902}", 100)]
        IsShared = 174,

        /// <summary>System.ItemAuthors</summary>
        [DEVPROPKEY("System.ItemAuthors", typeof(string[]), "{D0A04F0A-462A-48A4-BB2F-3706E88DBD7D}", 100)]
        ItemAuthors = 175,

        /// <summary>System.ItemClassType</summary>
        [DEVPROPKEY("System.ItemClassType", typeof(string), "{048658AD-2DB8-41A4-BBB6-AC1EF1207EB1}", 100)]
        ItemClassType = 176,

        /// <summary>System.ItemDate</summary>
        [DEVPROPKEY("System.ItemDate", typeof(DateTime), "{F7DB74B4-4287-4103-AFBA-F1B13DCD75CF}", 100)]
        ItemDate = 177,

        /// <summary>System.ItemFolderNameDisplay</summary>
        [DEVPROPKEY("System.ItemFolderNameDisplay", typeof(string), DEVPROPKEY_FORMAT.FMTID_Storage, 2)]
        ItemFolderNameDisplay = 178,

        /// <summary>System.ItemFolderPathDisplay</summary>
        [DEVPROPKEY("System.ItemFolderPathDisplay", typeof(string), "{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}", 6)]
        ItemFolderPathDisplay = 179,

        /// <summary>System.ItemFolderPathDisplayNarrow</summary>
        [DEVPROPKEY("System.ItemFolderPathDisplayNarrow", typeof(string), "{DABD30ED-0043-4789-A7F8-D013A4736622}", 100)]
        ItemFolderPathDisplayNarrow = 180,

        /// <summary>System.ItemName</summary>
        [DEVPROPKEY("System.ItemName", typeof(string), "{6B8DA074-3B5C-43BC-886F-0A2CDCE00B6F}", 100)]
        ItemName = 181,

        /// <summary>System.ItemNameDisplay</summary>
        [DEVPROPKEY("System.ItemNameDisplay", typeof(string), DEVPROPKEY_FORMAT.FMTID_Storage, 10)]
        ItemNameDisplay = 182,

        /// <summary>System.ItemNamePrefix</summary>
        [DEVPROPKEY("System.ItemNamePrefix", typeof(string), "{D7313FF1-A77A-401C-8C99-3DBDD68ADD36}", 100)]
        ItemNamePrefix = 183,

        /// <summary>System.ItemParticipants</summary>
        [DEVPROPKEY("System.ItemParticipants", typeof(string[]), "{D4D0AA16-9948-41A4-AA85-D97FF9646993}", 100)]
        ItemParticipants = 184,

        /// <summary>System.ItemPathDisplay</summary>
        [DEVPROPKEY("System.ItemPathDisplay", typeof(string), "{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}", 7)]
        ItemPathDisplay = 185,

        /// <summary>System.ItemPathDisplayNarrow</summary>
        [DEVPROPKEY("System.ItemPathDisplayNarrow", typeof(string), DEVPROPKEY_FORMAT.FMTID_ShellDetails, 8)]
        ItemPathDisplayNarrow = 186,

        /// <summary>System.ItemType</summary>
        [DEVPROPKEY("System.ItemType", typeof(string), DEVPROPKEY_FORMAT.FMTID_ShellDetails, 11)]
        ItemType = 187,

        /// <summary>System.ItemTypeText</summary>
        [DEVPROPKEY("System.ItemTypeText", typeof(string), DEVPROPKEY_FORMAT.FMTID_Storage, 4)]
        ItemTypeText = 188,

        /// <summary>System.ItemUrl</summary>
        [DEVPROPKEY("System.ItemUrl", typeof(string), DEVPROPKEY_FORMAT.FMTID_Query, 9)]
        ItemUrl = 189,

        /// <summary>System.Keywords</summary>
        [DEVPROPKEY("System.Keywords", typeof(string[]), DEVPROPKEY_FORMAT.FMTID_SummaryInformation, 5)]
        Keywords = 190,

        /// <summary>System.Kind</summary>
        [DEVPROPKEY("System.Kind", typeof(string[]), "{1E3EE840-BC2B-476C-8237-2ACD1A839B22}", 3)]
        Kind = 191,

        /// <summary>System.KindText</summary>
        [DEVPROPKEY("System.KindText", typeof(string), "{F04BEF95-C585-4197-A2B7-DF46FDC9EE6D}", 100)]
        KindText = 192,

        /// <summary>System.Language</summary>
        [DEVPROPKEY("System.Language", typeof(string), DEVPROPKEY_FORMAT.FMTID_DocumentSummaryInformation, 28)]
        Language = 193,

        /// <summary>System.MileageInformation</summary>
        [DEVPROPKEY("System.MileageInformation", typeof(string), "{FDF84370-031A-4ADD-9E91-0D775F1C6605}", 100)]
        MileageInformation = 194,

        /// <summary>System.MIMEType</summary>
        [DEVPROPKEY("System.MIMEType", typeof(string), "{0B63E350-9CCC-11D0-BCDB-00805FCCCE04}", 5)]
        MIMEType = 195,

        /// <summary>System.Null</summary>
        [DEVPROPKEY("System.Null", null, "{00000000-0000-0000-0000-000000000000}", 0)]
        Null = 196,

        /// <summary>System.OfflineAvailability</summary>
        [DEVPROPKEY("System.OfflineAvailability", typeof(uint), "{A94688B6-7D9F-4570-A648-E3DFC0AB2B3F}", 100)]
        OfflineAvailability = 197,

        /// <summary>System.OfflineStatus</summary>
        [DEVPROPKEY("System.OfflineStatus", typeof(uint), "{6D24888F-4718-4BDA-AFED-EA0FB4386CD8}", 100)]
        OfflineStatus = 198,

        /// <summary>System.OriginalFileName</summary>
        [DEVPROPKEY("System.OriginalFileName", typeof(string), DEVPROPKEY_FORMAT.PSFMTID_VERSION, 6)]
        OriginalFileName = 199,

        /// <summary>System.OwnerSID</summary>
        [DEVPROPKEY("System.OwnerSID", typeof(string), "{5D76B67F-9B3D-44BB-B6AE-25DA4F638A67}", 6)]
        OwnerSID = 200,

        /// <summary>System.ParentalRating</summary>
        [DEVPROPKEY("System.ParentalRating", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 21)]
        ParentalRating = 201,

        /// <summary>System.ParentalRatingReason</summary>
        [DEVPROPKEY("System.ParentalRatingReason", typeof(string), "{10984E0A-F9F2-4321-B7EF-BAF195AF4319}", 100)]
        ParentalRatingReason = 202,

        /// <summary>System.ParentalRatingsOrganization</summary>
        [DEVPROPKEY("System.ParentalRatingsOrganization", typeof(string), "{A7FE0840-1344-46F0-8D37-52ED712A4BF9}", 100)]
        ParentalRatingsOrganization = 203,

        /// <summary>System.ParsingBindContext</summary>
        [DEVPROPKEY("System.ParsingBindContext", null, "{DFB9A04D-362F-4CA3-B30B-0254B17B5B84}", 100)]
        ParsingBindContext = 204,

        /// <summary>System.ParsingName</summary>
        [DEVPROPKEY("System.ParsingName", typeof(string), DEVPROPKEY_FORMAT.FMTID_ShellDetails, 24)]
        ParsingName = 205,

        /// <summary>System.ParsingPath</summary>
        [DEVPROPKEY("System.ParsingPath", typeof(string), DEVPROPKEY_FORMAT.FMTID_ShellDetails, 30)]
        ParsingPath = 206,

        /// <summary>System.PerceivedType</summary>
        [DEVPROPKEY("System.PerceivedType", typeof(int), DEVPROPKEY_FORMAT.FMTID_ShellDetails, 9)]
        PerceivedType = 207,

        /// <summary>System.PercentFull</summary>
        [DEVPROPKEY("System.PercentFull", typeof(uint), DEVPROPKEY_FORMAT.FMTID_Volume, 5)]
        PercentFull = 208,

        /// <summary>System.Priority</summary>
        [DEVPROPKEY("System.Priority", typeof(ushort), "{9C1FCF74-2D97-41BA-B4AE-CB2E3661A6E4}", 5)]
        Priority = 209,

        /// <summary>System.PriorityText</summary>
        [DEVPROPKEY("System.PriorityText", typeof(string), "{D98BE98B-B86B-4095-BF52-9D23B2E0A752}", 100)]
        PriorityText = 210,

        /// <summary>System.Project</summary>
        [DEVPROPKEY("System.Project", typeof(string), "{39A7F922-477C-48DE-8BC8-B28441E342E3}", 100)]
        Project = 211,

        /// <summary>System.ProviderItemID</summary>
        [DEVPROPKEY("System.ProviderItemID", typeof(string), "{F21D9941-81F0-471A-ADEE-4E74B49217ED}", 100)]
        ProviderItemID = 212,

        /// <summary>System.Rating</summary>
        [DEVPROPKEY("System.Rating", typeof(uint), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 9)]
        Rating = 213,

        /// <summary>System.RatingText</summary>
        [DEVPROPKEY("System.RatingText", typeof(string), "{90197CA7-FD8F-4E8C-9DA3-B57E1E609295}", 100)]
        RatingText = 214,

        /// <summary>System.Sensitivity</summary>
        [DEVPROPKEY("System.Sensitivity", typeof(ushort), "{F8D3F6AC-4874-42CB-BE59-AB454B30716A}", 100)]
        Sensitivity = 215,

        /// <summary>System.SensitivityText</summary>
        [DEVPROPKEY("System.SensitivityText", typeof(string), "{D0C7F054-3F72-4725-8527-129A577CB269}", 100)]
        SensitivityText = 216,

        /// <summary>System.SFGAOFlags</summary>
        [DEVPROPKEY("System.SFGAOFlags", typeof(uint), DEVPROPKEY_FORMAT.FMTID_ShellDetails, 25)]
        SFGAOFlags = 217,

        /// <summary>System.SharedWith</summary>
        [DEVPROPKEY("System.SharedWith", typeof(string[]), "{EF884C5B-2BFE-41BB-AAE5-76EEDF4F9902}", 200)]
        SharedWith = 218,

        /// <summary>System.ShareUserRating</summary>
        [DEVPROPKEY("System.ShareUserRating", typeof(uint), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 12)]
        ShareUserRating = 219,

        /// <summary>System.SharingStatus</summary>
        [DEVPROPKEY("System.SharingStatus", typeof(uint), "{EF884C5B-2BFE-41BB-AAE5-76EEDF4F9902}", 300)]
        SharingStatus = 220,

        /// <summary>System.Shell.OmitFromView</summary>
        [DEVPROPKEY("System.Shell.OmitFromView", typeof(string), "{DE35258C-C695-4CBC-B982-38B0AD24CED0}", 2)]
        Shell_OmitFromView = 221,

        /// <summary>System.SimpleRating</summary>
        [DEVPROPKEY("System.SimpleRating", typeof(uint), "{A09F084E-AD41-489F-8076-AA5BE3082BCA}", 100)]
        SimpleRating = 222,

        /// <summary>System.Size</summary>
        [DEVPROPKEY("System.Size", typeof(ulong), DEVPROPKEY_FORMAT.FMTID_Storage, 12)]
        Size = 223,

        /// <summary>System.SoftwareUsed</summary>
        [DEVPROPKEY("System.SoftwareUsed", typeof(string), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 305)]
        SoftwareUsed = 224,

        /// <summary>System.SourceItem</summary>
        [DEVPROPKEY("System.SourceItem", typeof(string), "{668CDFA5-7A1B-4323-AE4B-E527393A1D81}", 100)]
        SourceItem = 225,

        /// <summary>System.StartDate</summary>
        [DEVPROPKEY("System.StartDate", typeof(DateTime), "{48FD6EC8-8A12-4CDF-A03E-4EC5A511EDDE}", 100)]
        StartDate = 226,

        /// <summary>System.Status</summary>
        [DEVPROPKEY("System.Status", typeof(string), DEVPROPKEY_FORMAT.FMTID_IntSite, 9)]
        Status = 227,

        /// <summary>System.Subject</summary>
        [DEVPROPKEY("System.Subject", typeof(string), DEVPROPKEY_FORMAT.FMTID_SummaryInformation, 3)]
        Subject = 228,

        /// <summary>System.Thumbnail</summary>
        [DEVPROPKEY("System.Thumbnail", typeof(System.Windows.Forms.Clipboard), DEVPROPKEY_FORMAT.FMTID_SummaryInformation, 17)]
        Thumbnail = 229,

        /// <summary>System.ThumbnailCacheId</summary>
        [DEVPROPKEY("System.ThumbnailCacheId", typeof(ulong), "{446D16B1-8DAD-4870-A748-402EA43D788C}", 100)]
        ThumbnailCacheId = 230,

        /// <summary>System.ThumbnailStream</summary>
        [DEVPROPKEY("System.ThumbnailStream", typeof(System.IO.Stream), DEVPROPKEY_FORMAT.FMTID_SummaryInformation, 27)]
        ThumbnailStream = 231,

        /// <summary>System.Title</summary>
        [DEVPROPKEY("System.Title", typeof(string), DEVPROPKEY_FORMAT.FMTID_SummaryInformation, 2)]
        Title = 232,

        /// <summary>System.TotalFileSize</summary>
        [DEVPROPKEY("System.TotalFileSize", typeof(ulong), DEVPROPKEY_FORMAT.FMTID_ShellDetails, 14)]
        TotalFileSize = 233,

        /// <summary>System.Trademarks</summary>
        [DEVPROPKEY("System.Trademarks", typeof(string), DEVPROPKEY_FORMAT.PSFMTID_VERSION, 9)]
        Trademarks = 234,

        /// <summary>System.Device.PrinterURL</summary>
        [DEVPROPKEY("System.Device.PrinterURL", typeof(string), "{0B48F35A-BE6E-4F17-B108-3C4073D1669A}", 15)]
        Device_PrinterURL = 235,

        /// <summary>System.DeviceInterface.PrinterDriverDirectory</summary>
        [DEVPROPKEY("System.DeviceInterface.PrinterDriverDirectory", typeof(string), "{847C66DE-B8D6-4AF9-ABC3-6F4F926BC039}", 14)]
        DeviceInterface_PrinterDriverDirectory = 236,

        /// <summary>System.DeviceInterface.PrinterDriverName</summary>
        [DEVPROPKEY("System.DeviceInterface.PrinterDriverName", typeof(string), "{AFC47170-14F5-498C-8F30-B0D19BE449C6}", 11)]
        DeviceInterface_PrinterDriverName = 237,

        /// <summary>System.DeviceInterface.PrinterName</summary>
        [DEVPROPKEY("System.DeviceInterface.PrinterName", typeof(string), "{0A7B84EF-0C27-463F-84EF-06C5070001BE}", 10)]
        DeviceInterface_PrinterName = 238,

        /// <summary>System.DeviceInterface.PrinterPortName</summary>
        [DEVPROPKEY("System.DeviceInterface.PrinterPortName", typeof(string), "{EEC7B761-6F94-41B1-949F-C729720DD13C}", 12)]
        DeviceInterface_PrinterPortName = 239,

        /// <summary>System.Devices.BatteryLife</summary>
        [DEVPROPKEY("System.Devices.BatteryLife", typeof(byte), "{49CD1F76-5626-4B17-A4E8-18B4AA1A2213}", 10)]
        Devices_BatteryLife = 240,

        /// <summary>System.Devices.BatteryPlusCharging</summary>
        [DEVPROPKEY("System.Devices.BatteryPlusCharging", typeof(byte), "{49CD1F76-5626-4B17-A4E8-18B4AA1A2213}", 22)]
        Devices_BatteryPlusCharging = 241,

        /// <summary>System.Devices.BatteryPlusChargingText</summary>
        [DEVPROPKEY("System.Devices.BatteryPlusChargingText", typeof(string), "{49CD1F76-5626-4B17-A4E8-18B4AA1A2213}", 23)]
        Devices_BatteryPlusChargingText = 242,

        /// <summary>System.Devices.Category</summary>
        [DEVPROPKEY("System.Devices.Category", typeof(string[]), "{78C34FC8-104A-4ACA-9EA4-524D52996E57}", 91)]
        Devices_Category_Desc_Singular = 243,

        /// <summary>System.Devices.CategoryGroup</summary>
        [DEVPROPKEY("System.Devices.CategoryGroup", typeof(string[]), "{78C34FC8-104A-4ACA-9EA4-524D52996E57}", 94)]
        Devices_CategoryGroup_Desc = 244,

        /// <summary>System.Devices.CategoryPlural</summary>
        [DEVPROPKEY("System.Devices.CategoryPlural", typeof(string[]), "{78C34FC8-104A-4ACA-9EA4-524D52996E57}", 92)]
        Devices_Category_Desc_Plural = 245,

        /// <summary>System.Devices.ChargingState</summary>
        [DEVPROPKEY("System.Devices.ChargingState", typeof(byte), "{49CD1F76-5626-4B17-A4E8-18B4AA1A2213}", 11)]
        Devices_ChargingState = 246,

        /// <summary>System.Devices.Connected</summary>
        [DEVPROPKEY("System.Devices.Connected", typeof(bool), "{78C34FC8-104A-4ACA-9EA4-524D52996E57}", 55)]
        Devices_IsConnected = 247,

        /// <summary>System.Devices.ContainerId</summary>
        [DEVPROPKEY("System.Devices.ContainerId", typeof(Guid), "{8C7ED206-3F8A-4827-B3AB-AE9E1FAEFC6C}", 2)]
        Devices_ContainerId = 248,

        /// <summary>System.Devices.DefaultTooltip</summary>
        [DEVPROPKEY("System.Devices.DefaultTooltip", typeof(string), "{880F70A2-6082-47AC-8AAB-A739D1A300C3}", 153)]
        Devices_DefaultTooltip = 249,

        /// <summary>System.Devices.DeviceDescription1</summary>
        [DEVPROPKEY("System.Devices.DeviceDescription1", typeof(string), "{78C34FC8-104A-4ACA-9EA4-524D52996E57}", 81)]
        Devices_DeviceDescription1 = 250,

        /// <summary>System.Devices.DeviceDescription2</summary>
        [DEVPROPKEY("System.Devices.DeviceDescription2", typeof(string), "{78C34FC8-104A-4ACA-9EA4-524D52996E57}", 82)]
        Devices_DeviceDescription2 = 251,

        /// <summary>System.Devices.DiscoveryMethod</summary>
        [DEVPROPKEY("System.Devices.DiscoveryMethod", typeof(string[]), "{78C34FC8-104A-4ACA-9EA4-524D52996E57}", 52)]
        Devices_DiscoveryMethod = 252,

        /// <summary>System.Devices.FriendlyName</summary>
        [DEVPROPKEY("System.Devices.FriendlyName", typeof(string), "{656A3BB3-ECC0-43FD-8477-4AE0404A96CD}", 12288)]
        Devices_FriendlyName = 253,

        /// <summary>System.Devices.FunctionPaths</summary>
        [DEVPROPKEY("System.Devices.FunctionPaths", typeof(string[]), "{D08DD4C0-3A9E-462E-8290-7B636B2576B9}", 3)]
        Devices_FunctionPaths = 254,

        /// <summary>System.Devices.InterfacePaths</summary>
        [DEVPROPKEY("System.Devices.InterfacePaths", typeof(string[]), "{D08DD4C0-3A9E-462E-8290-7B636B2576B9}", 2)]
        Devices_InterfacePaths = 255,

        /// <summary>System.Devices.IsDefault</summary>
        [DEVPROPKEY("System.Devices.IsDefault", typeof(bool), "{78C34FC8-104A-4ACA-9EA4-524D52996E57}", 86)]
        Devices_IsDefaultDevice = 256,

        /// <summary>System.Devices.IsNetworkConnected</summary>
        [DEVPROPKEY("System.Devices.IsNetworkConnected", typeof(bool), "{78C34FC8-104A-4ACA-9EA4-524D52996E57}", 85)]
        Devices_IsNetworkDevice = 257,

        /// <summary>System.Devices.IsShared</summary>
        [DEVPROPKEY("System.Devices.IsShared", typeof(bool), "{78C34FC8-104A-4ACA-9EA4-524D52996E57}", 84)]
        Devices_IsSharedDevice = 258,

        /// <summary>System.Devices.IsSoftwareInstalling</summary>
        [DEVPROPKEY("System.Devices.IsSoftwareInstalling", typeof(bool), "{83DA6326-97A6-4088-9453-A1923F573B29}", 9)]
        Devices_IsSoftwareInstalling = 259,

        /// <summary>System.Devices.LaunchDeviceStageFromExplorer</summary>
        [DEVPROPKEY("System.Devices.LaunchDeviceStageFromExplorer", typeof(bool), "{78C34FC8-104A-4ACA-9EA4-524D52996E57}", 77)]
        Devices_LaunchDeviceStageFromExplorer = 260,

        /// <summary>System.Devices.LocalMachine</summary>
        [DEVPROPKEY("System.Devices.LocalMachine", typeof(bool), "{78C34FC8-104A-4ACA-9EA4-524D52996E57}", 70)]
        Devices_IsLocalMachine = 261,

        /// <summary>System.Devices.Manufacturer</summary>
        [DEVPROPKEY("System.Devices.Manufacturer", typeof(string), "{656A3BB3-ECC0-43FD-8477-4AE0404A96CD}", 8192)]
        Devices_Manufacturer = 262,

        /// <summary>System.Devices.MissedCalls</summary>
        [DEVPROPKEY("System.Devices.MissedCalls", typeof(byte), "{49CD1F76-5626-4B17-A4E8-18B4AA1A2213}", 5)]
        Devices_MissedCalls = 263,

        /// <summary>System.Devices.ModelName</summary>
        [DEVPROPKEY("System.Devices.ModelName", typeof(string), "{656A3BB3-ECC0-43FD-8477-4AE0404A96CD}", 8194)]
        Devices_ModelName = 264,

        /// <summary>System.Devices.ModelNumber</summary>
        [DEVPROPKEY("System.Devices.ModelNumber", typeof(string), "{656A3BB3-ECC0-43FD-8477-4AE0404A96CD}", 8195)]
        Devices_ModelNumber = 265,

        /// <summary>System.Devices.NetworkedTooltip</summary>
        [DEVPROPKEY("System.Devices.NetworkedTooltip", typeof(string), "{880F70A2-6082-47AC-8AAB-A739D1A300C3}", 152)]
        Devices_NetworkedTooltip = 266,

        /// <summary>System.Devices.NetworkName</summary>
        [DEVPROPKEY("System.Devices.NetworkName", typeof(string), "{49CD1F76-5626-4B17-A4E8-18B4AA1A2213}", 7)]
        Devices_NetworkName = 267,

        /// <summary>System.Devices.NetworkType</summary>
        [DEVPROPKEY("System.Devices.NetworkType", typeof(string), "{49CD1F76-5626-4B17-A4E8-18B4AA1A2213}", 8)]
        Devices_NetworkType = 268,

        /// <summary>System.Devices.NewPictures</summary>
        [DEVPROPKEY("System.Devices.NewPictures", typeof(ushort), "{49CD1F76-5626-4B17-A4E8-18B4AA1A2213}", 4)]
        Devices_NewPictures = 269,

        /// <summary>System.Devices.Notification</summary>
        [DEVPROPKEY("System.Devices.Notification", typeof(string), "{06704B0C-E830-4C81-9178-91E4E95A80A0}", 3)]
        Devices_Notification = 270,

        /// <summary>System.Devices.Notifications.LowBattery</summary>
        [DEVPROPKEY("System.Devices.Notifications.LowBattery", typeof(byte), "{C4C07F2B-8524-4E66-AE3A-A6235F103BEB}", 2)]
        Devices_Notification_LowBattery = 271,

        /// <summary>System.Devices.Notifications.MissedCall</summary>
        [DEVPROPKEY("System.Devices.Notifications.MissedCall", typeof(byte), "{6614EF48-4EFE-4424-9EDA-C79F404EDF3E}", 2)]
        Devices_Notification_MissedCall = 272,

        /// <summary>System.Devices.Notifications.NewMessage</summary>
        [DEVPROPKEY("System.Devices.Notifications.NewMessage", typeof(byte), "{2BE9260A-2012-4742-A555-F41B638B7DCB}", 2)]
        Devices_Notification_NewMessage = 273,

        /// <summary>System.Devices.Notifications.NewVoicemail</summary>
        [DEVPROPKEY("System.Devices.Notifications.NewVoicemail", typeof(byte), "{59569556-0A08-4212-95B9-FAE2AD6413DB}", 2)]
        Devices_Notification_NewVoicemail = 274,

        /// <summary>System.Devices.Notifications.StorageFull</summary>
        [DEVPROPKEY("System.Devices.Notifications.StorageFull", typeof(ulong), "{A0E00EE1-F0C7-4D41-B8E7-26A7BD8D38B0}", 2)]
        Devices_Notification_StorageFull = 275,

        /// <summary>System.Devices.Notifications.StorageFullLinkText</summary>
        [DEVPROPKEY("System.Devices.Notifications.StorageFullLinkText", typeof(ulong), "{A0E00EE1-F0C7-4D41-B8E7-26A7BD8D38B0}", 3)]
        Devices_Notification_StorageFullLinkText = 276,

        /// <summary>System.Devices.NotificationStore</summary>
        [DEVPROPKEY("System.Devices.NotificationStore", typeof(object), "{06704B0C-E830-4C81-9178-91E4E95A80A0}", 2)]
        Devices_NotificationStore = 277,

        /// <summary>System.Devices.NotWorkingProperly</summary>
        [DEVPROPKEY("System.Devices.NotWorkingProperly", typeof(bool), "{78C34FC8-104A-4ACA-9EA4-524D52996E57}", 83)]
        Devices_IsNotWorkingProperly = 278,

        /// <summary>System.Devices.Paired</summary>
        [DEVPROPKEY("System.Devices.Paired", typeof(bool), "{78C34FC8-104A-4ACA-9EA4-524D52996E57}", 56)]
        Devices_IsPaired = 279,

        /// <summary>System.Devices.PrimaryCategory</summary>
        [DEVPROPKEY("System.Devices.PrimaryCategory", typeof(string), "{D08DD4C0-3A9E-462E-8290-7B636B2576B9}", 10)]
        Devices_PrimaryCategory = 280,

        /// <summary>System.Devices.Roaming</summary>
        [DEVPROPKEY("System.Devices.Roaming", typeof(byte), "{49CD1F76-5626-4B17-A4E8-18B4AA1A2213}", 9)]
        Devices_Roaming = 281,

        /// <summary>System.Devices.SafeRemovalRequired</summary>
        [DEVPROPKEY("System.Devices.SafeRemovalRequired", typeof(bool), "{AFD97640-86A3-4210-B67C-289C41AABE55}", 2)]
        Devices_SafeRemovalRequired = 282,

        /// <summary>System.Devices.SharedTooltip</summary>
        [DEVPROPKEY("System.Devices.SharedTooltip", typeof(string), "{880F70A2-6082-47AC-8AAB-A739D1A300C3}", 151)]
        Devices_SharedTooltip = 283,

        /// <summary>System.Devices.SignalStrength</summary>
        [DEVPROPKEY("System.Devices.SignalStrength", typeof(byte), "{49CD1F76-5626-4B17-A4E8-18B4AA1A2213}", 2)]
        Devices_SignalStrength = 284,

        /// <summary>System.Devices.Status1</summary>
        [DEVPROPKEY("System.Devices.Status1", typeof(string), "{D08DD4C0-3A9E-462E-8290-7B636B2576B9}", 257)]
        Devices_Status1 = 285,

        /// <summary>System.Devices.Status2</summary>
        [DEVPROPKEY("System.Devices.Status2", typeof(string), "{D08DD4C0-3A9E-462E-8290-7B636B2576B9}", 258)]
        Devices_Status2 = 286,

        /// <summary>System.Devices.StorageCapacity</summary>
        [DEVPROPKEY("System.Devices.StorageCapacity", typeof(ulong), "{49CD1F76-5626-4B17-A4E8-18B4AA1A2213}", 12)]
        Devices_StorageCapacity = 287,

        /// <summary>System.Devices.StorageFreeSpace</summary>
        [DEVPROPKEY("System.Devices.StorageFreeSpace", typeof(ulong), "{49CD1F76-5626-4B17-A4E8-18B4AA1A2213}", 13)]
        Devices_StorageFreeSpace = 288,

        /// <summary>System.Devices.StorageFreeSpacePercent</summary>
        [DEVPROPKEY("System.Devices.StorageFreeSpacePercent", typeof(uint), "{49CD1F76-5626-4B17-A4E8-18B4AA1A2213}", 14)]
        Devices_StorageFreeSpacePercent = 289,

        /// <summary>System.Devices.TextMessages</summary>
        [DEVPROPKEY("System.Devices.TextMessages", typeof(byte), "{49CD1F76-5626-4B17-A4E8-18B4AA1A2213}", 3)]
        Devices_TextMessages = 290,

        /// <summary>System.Devices.Voicemail</summary>
        [DEVPROPKEY("System.Devices.Voicemail", typeof(byte), "{49CD1F76-5626-4B17-A4E8-18B4AA1A2213}", 6)]
        Devices_Voicemail = 291,

        /// <summary>System.Document.ByteCount</summary>
        [DEVPROPKEY("System.Document.ByteCount", typeof(int), DEVPROPKEY_FORMAT.FMTID_DocumentSummaryInformation, 4)]
        Document_ByteCount = 292,

        /// <summary>System.Document.CharacterCount</summary>
        [DEVPROPKEY("System.Document.CharacterCount", typeof(int), DEVPROPKEY_FORMAT.FMTID_SummaryInformation, 16)]
        Document_CharacterCount = 293,

        /// <summary>System.Document.ClientID</summary>
        [DEVPROPKEY("System.Document.ClientID", typeof(string), "{276D7BB0-5B34-4FB0-AA4B-158ED12A1809}", 100)]
        Document_ClientID = 294,

        /// <summary>System.Document.Contributor</summary>
        [DEVPROPKEY("System.Document.Contributor", typeof(string[]), "{F334115E-DA1B-4509-9B3D-119504DC7ABB}", 100)]
        Document_Contributor = 295,

        /// <summary>System.Document.DateCreated</summary>
        [DEVPROPKEY("System.Document.DateCreated", typeof(DateTime), DEVPROPKEY_FORMAT.FMTID_SummaryInformation, 12)]
        Document_DateCreated = 296,

        /// <summary>System.Document.DatePrinted</summary>
        [DEVPROPKEY("System.Document.DatePrinted", typeof(DateTime), DEVPROPKEY_FORMAT.FMTID_SummaryInformation, 11)]
        Document_DatePrinted = 297,

        /// <summary>System.Document.DateSaved</summary>
        [DEVPROPKEY("System.Document.DateSaved", typeof(DateTime), DEVPROPKEY_FORMAT.FMTID_SummaryInformation, 13)]
        Document_DateSaved = 298,

        /// <summary>System.Document.Division</summary>
        [DEVPROPKEY("System.Document.Division", typeof(string), "{1E005EE6-BF27-428B-B01C-79676ACD2870}", 100)]
        Document_Division = 299,

        /// <summary>System.Document.DocumentID</summary>
        [DEVPROPKEY("System.Document.DocumentID", typeof(string), "{E08805C8-E395-40DF-80D2-54F0D6C43154}", 100)]
        Document_DocumentID = 300,

        /// <summary>System.Document.HiddenSlideCount</summary>
        [DEVPROPKEY("System.Document.HiddenSlideCount", typeof(int), DEVPROPKEY_FORMAT.FMTID_DocumentSummaryInformation, 9)]
        Document_HiddenSlideCount = 301,

        /// <summary>System.Document.LastAuthor</summary>
        [DEVPROPKEY("System.Document.LastAuthor", typeof(string), DEVPROPKEY_FORMAT.FMTID_SummaryInformation, 8)]
        Document_LastAuthor = 302,

        /// <summary>System.Document.LineCount</summary>
        [DEVPROPKEY("System.Document.LineCount", typeof(int), DEVPROPKEY_FORMAT.FMTID_DocumentSummaryInformation, 5)]
        Document_LineCount = 303,

        /// <summary>System.Document.Manager</summary>
        [DEVPROPKEY("System.Document.Manager", typeof(string), DEVPROPKEY_FORMAT.FMTID_DocumentSummaryInformation, 14)]
        Document_Manager = 304,

        /// <summary>System.Document.MultimediaClipCount</summary>
        [DEVPROPKEY("System.Document.MultimediaClipCount", typeof(int), DEVPROPKEY_FORMAT.FMTID_DocumentSummaryInformation, 10)]
        Document_MultimediaClipCount = 305,

        /// <summary>System.Document.NoteCount</summary>
        [DEVPROPKEY("System.Document.NoteCount", typeof(int), DEVPROPKEY_FORMAT.FMTID_DocumentSummaryInformation, 8)]
        Document_NoteCount = 306,

        /// <summary>System.Document.PageCount</summary>
        [DEVPROPKEY("System.Document.PageCount", typeof(int), DEVPROPKEY_FORMAT.FMTID_SummaryInformation, 14)]
        Document_PageCount = 307,

        /// <summary>System.Document.ParagraphCount</summary>
        [DEVPROPKEY("System.Document.ParagraphCount", typeof(int), DEVPROPKEY_FORMAT.FMTID_DocumentSummaryInformation, 6)]
        Document_ParagraphCount = 308,

        /// <summary>System.Document.PresentationFormat</summary>
        [DEVPROPKEY("System.Document.PresentationFormat", typeof(string), DEVPROPKEY_FORMAT.FMTID_DocumentSummaryInformation, 3)]
        Document_PresentationFormat = 309,

        /// <summary>System.Document.RevisionNumber</summary>
        [DEVPROPKEY("System.Document.RevisionNumber", typeof(string), DEVPROPKEY_FORMAT.FMTID_SummaryInformation, 9)]
        Document_RevisionNumber = 310,

        /// <summary>System.Document.Security</summary>
        [DEVPROPKEY("System.Document.Security", typeof(int), DEVPROPKEY_FORMAT.FMTID_SummaryInformation, 19)]
        Document_Security = 311,

        /// <summary>System.Document.SlideCount</summary>
        [DEVPROPKEY("System.Document.SlideCount", typeof(int), DEVPROPKEY_FORMAT.FMTID_DocumentSummaryInformation, 7)]
        Document_SlideCount = 312,

        /// <summary>System.Document.Template</summary>
        [DEVPROPKEY("System.Document.Template", typeof(string), DEVPROPKEY_FORMAT.FMTID_SummaryInformation, 7)]
        Document_Template = 313,

        /// <summary>System.Document.TotalEditingTime</summary>
        [DEVPROPKEY("System.Document.TotalEditingTime", typeof(ulong), DEVPROPKEY_FORMAT.FMTID_SummaryInformation, 10)]
        Document_TotalEditingTime = 314,

        /// <summary>System.Document.Version</summary>
        [DEVPROPKEY("System.Document.Version", typeof(string), DEVPROPKEY_FORMAT.FMTID_DocumentSummaryInformation, 29)]
        Document_Version = 315,

        /// <summary>System.Document.WordCount</summary>
        [DEVPROPKEY("System.Document.WordCount", typeof(int), DEVPROPKEY_FORMAT.FMTID_SummaryInformation, 15)]
        Document_WordCount = 316,

        /// <summary>System.DRM.DatePlayExpires</summary>
        [DEVPROPKEY("System.DRM.DatePlayExpires", typeof(DateTime), DEVPROPKEY_FORMAT.FMTID_DRM, 6)]
        DRM_DatePlayExpires = 317,

        /// <summary>System.DRM.DatePlayStarts</summary>
        [DEVPROPKEY("System.DRM.DatePlayStarts", typeof(DateTime), DEVPROPKEY_FORMAT.FMTID_DRM, 5)]
        DRM_DatePlayStarts = 318,

        /// <summary>System.DRM.Description</summary>
        [DEVPROPKEY("System.DRM.Description", typeof(string), DEVPROPKEY_FORMAT.FMTID_DRM, 3)]
        DRM_Description = 319,

        /// <summary>System.DRM.IsProtected</summary>
        [DEVPROPKEY("System.DRM.IsProtected", typeof(bool), DEVPROPKEY_FORMAT.FMTID_DRM, 2)]
        DRM_IsProtected = 320,

        /// <summary>System.DRM.PlayCount</summary>
        [DEVPROPKEY("System.DRM.PlayCount", typeof(uint), DEVPROPKEY_FORMAT.FMTID_DRM, 4)]
        DRM_PlayCount = 321,

        /// <summary>System.GPS.Altitude</summary>
        [DEVPROPKEY("System.GPS.Altitude", typeof(double), "{827EDB4F-5B73-44A7-891D-FDFFABEA35CA}", 100)]
        GPS_Altitude = 322,

        /// <summary>System.GPS.AltitudeDenominator</summary>
        [DEVPROPKEY("System.GPS.AltitudeDenominator", typeof(uint), "{78342DCB-E358-4145-AE9A-6BFE4E0F9F51}", 100)]
        GPS_AltitudeDenominator = 323,

        /// <summary>System.GPS.AltitudeNumerator</summary>
        [DEVPROPKEY("System.GPS.AltitudeNumerator", typeof(uint), "{2DAD1EB7-816D-40D3-9EC3-C9773BE2AADE}", 100)]
        GPS_AltitudeNumerator = 324,

        /// <summary>System.GPS.AltitudeRef</summary>
        [DEVPROPKEY("System.GPS.AltitudeRef", typeof(byte), "{46AC629D-75EA-4515-867F-6DC4321C5844}", 100)]
        GPS_AltitudeRef = 325,

        /// <summary>System.GPS.AreaInformation</summary>
        [DEVPROPKEY("System.GPS.AreaInformation", typeof(string), "{972E333E-AC7E-49F1-8ADF-A70D07A9BCAB}", 100)]
        GPS_AreaInformation = 326,

        /// <summary>System.GPS.Date</summary>
        [DEVPROPKEY("System.GPS.Date", typeof(DateTime), "{3602C812-0F3B-45F0-85AD-603468D69423}", 100)]
        GPS_Date = 327,

        /// <summary>System.GPS.DestBearing</summary>
        [DEVPROPKEY("System.GPS.DestBearing", typeof(double), "{C66D4B3C-E888-47CC-B99F-9DCA3EE34DEA}", 100)]
        GPS_DestBearing = 328,

        /// <summary>System.GPS.DestBearingDenominator</summary>
        [DEVPROPKEY("System.GPS.DestBearingDenominator", typeof(uint), "{7ABCF4F8-7C3F-4988-AC91-8D2C2E97ECA5}", 100)]
        GPS_DestBearingDenominator = 329,

        /// <summary>System.GPS.DestBearingNumerator</summary>
        [DEVPROPKEY("System.GPS.DestBearingNumerator", typeof(uint), "{BA3B1DA9-86EE-4B5D-A2A4-A271A429F0CF}", 100)]
        GPS_DestBearingNumerator = 330,

        /// <summary>System.GPS.DestBearingRef</summary>
        [DEVPROPKEY("System.GPS.DestBearingRef", typeof(string), "{9AB84393-2A0F-4B75-BB22-7279786977CB}", 100)]
        GPS_DestBearingRef = 331,

        /// <summary>System.GPS.DestDistance</summary>
        [DEVPROPKEY("System.GPS.DestDistance", typeof(double), "{A93EAE04-6804-4F24-AC81-09B266452118}", 100)]
        GPS_DestDistance = 332,

        /// <summary>System.GPS.DestDistanceDenominator</summary>
        [DEVPROPKEY("System.GPS.DestDistanceDenominator", typeof(uint), "{9BC2C99B-AC71-4127-9D1C-2596D0D7DCB7}", 100)]
        GPS_DestDistanceDenominator = 333,

        /// <summary>System.GPS.DestDistanceNumerator</summary>
        [DEVPROPKEY("System.GPS.DestDistanceNumerator", typeof(uint), "{2BDA47DA-08C6-4FE1-80BC-A72FC517C5D0}", 100)]
        GPS_DestDistanceNumerator = 334,

        /// <summary>System.GPS.DestDistanceRef</summary>
        [DEVPROPKEY("System.GPS.DestDistanceRef", typeof(string), "{ED4DF2D3-8695-450B-856F-F5C1C53ACB66}", 100)]
        GPS_DestDistanceRef = 335,

        /// <summary>System.GPS.DestLatitude</summary>
        [DEVPROPKEY("System.GPS.DestLatitude", typeof(double[]), "{9D1D7CC5-5C39-451C-86B3-928E2D18CC47}", 100)]
        GPS_DestLatitude = 336,

        /// <summary>System.GPS.DestLatitudeDenominator</summary>
        [DEVPROPKEY("System.GPS.DestLatitudeDenominator", typeof(uint[]), "{3A372292-7FCA-49A7-99D5-E47BB2D4E7AB}", 100)]
        GPS_DestLatitudeDenominator = 337,

        /// <summary>System.GPS.DestLatitudeNumerator</summary>
        [DEVPROPKEY("System.GPS.DestLatitudeNumerator", typeof(uint[]), "{ECF4B6F6-D5A6-433C-BB92-4076650FC890}", 100)]
        GPS_DestLatitudeNumerator = 338,

        /// <summary>System.GPS.DestLatitudeRef</summary>
        [DEVPROPKEY("System.GPS.DestLatitudeRef", typeof(string), "{CEA820B9-CE61-4885-A128-005D9087C192}", 100)]
        GPS_DestLatitudeRef = 339,

        /// <summary>System.GPS.DestLongitude</summary>
        [DEVPROPKEY("System.GPS.DestLongitude", typeof(double[]), "{47A96261-CB4C-4807-8AD3-40B9D9DBC6BC}", 100)]
        GPS_DestLongitude = 340,

        /// <summary>System.GPS.DestLongitudeDenominator</summary>
        [DEVPROPKEY("System.GPS.DestLongitudeDenominator", typeof(uint[]), "{425D69E5-48AD-4900-8D80-6EB6B8D0AC86}", 100)]
        GPS_DestLongitudeDenominator = 341,

        /// <summary>System.GPS.DestLongitudeNumerator</summary>
        [DEVPROPKEY("System.GPS.DestLongitudeNumerator", typeof(uint[]), "{A3250282-FB6D-48D5-9A89-DBCACE75CCCF}", 100)]
        GPS_DestLongitudeNumerator = 342,

        /// <summary>System.GPS.DestLongitudeRef</summary>
        [DEVPROPKEY("System.GPS.DestLongitudeRef", typeof(string), "{182C1EA6-7C1C-4083-AB4B-AC6C9F4ED128}", 100)]
        GPS_DestLongitudeRef = 343,

        /// <summary>System.GPS.Differential</summary>
        [DEVPROPKEY("System.GPS.Differential", typeof(ushort), "{AAF4EE25-BD3B-4DD7-BFC4-47F77BB00F6D}", 100)]
        GPS_Differential = 344,

        /// <summary>System.GPS.DOP</summary>
        [DEVPROPKEY("System.GPS.DOP", typeof(double), "{0CF8FB02-1837-42F1-A697-A7017AA289B9}", 100)]
        GPS_DOP = 345,

        /// <summary>System.GPS.DOPDenominator</summary>
        [DEVPROPKEY("System.GPS.DOPDenominator", typeof(uint), "{A0BE94C5-50BA-487B-BD35-0654BE8881ED}", 100)]
        GPS_DOPDenominator = 346,

        /// <summary>System.GPS.DOPNumerator</summary>
        [DEVPROPKEY("System.GPS.DOPNumerator", typeof(uint), "{47166B16-364F-4AA0-9F31-E2AB3DF449C3}", 100)]
        GPS_DOPNumerator = 347,

        /// <summary>System.GPS.ImgDirection</summary>
        [DEVPROPKEY("System.GPS.ImgDirection", typeof(double), "{16473C91-D017-4ED9-BA4D-B6BAA55DBCF8}", 100)]
        GPS_ImgDirection = 348,

        /// <summary>System.GPS.ImgDirectionDenominator</summary>
        [DEVPROPKEY("System.GPS.ImgDirectionDenominator", typeof(uint), "{10B24595-41A2-4E20-93C2-5761C1395F32}", 100)]
        GPS_ImgDirectionDenominator = 349,

        /// <summary>System.GPS.ImgDirectionNumerator</summary>
        [DEVPROPKEY("System.GPS.ImgDirectionNumerator", typeof(uint), "{DC5877C7-225F-45F7-BAC7-E81334B6130A}", 100)]
        GPS_ImgDirectionNumerator = 350,

        /// <summary>System.GPS.ImgDirectionRef</summary>
        [DEVPROPKEY("System.GPS.ImgDirectionRef", typeof(string), "{A4AAA5B7-1AD0-445F-811A-0F8F6E67F6B5}", 100)]
        GPS_ImgDirectionRef = 351,

        /// <summary>System.GPS.Latitude</summary>
        [DEVPROPKEY("System.GPS.Latitude", typeof(double[]), "{8727CFFF-4868-4EC6-AD5B-81B98521D1AB}", 100)]
        GPS_Latitude = 352,

        /// <summary>System.GPS.LatitudeDenominator</summary>
        [DEVPROPKEY("System.GPS.LatitudeDenominator", typeof(uint[]), "{16E634EE-2BFF-497B-BD8A-4341AD39EEB9}", 100)]
        GPS_LatitudeDenominator = 353,

        /// <summary>System.GPS.LatitudeNumerator</summary>
        [DEVPROPKEY("System.GPS.LatitudeNumerator", typeof(uint[]), "{7DDAAAD1-CCC8-41AE-B750-B2CB8031AEA2}", 100)]
        GPS_LatitudeNumerator = 354,

        /// <summary>System.GPS.LatitudeRef</summary>
        [DEVPROPKEY("System.GPS.LatitudeRef", typeof(string), "{029C0252-5B86-46C7-ACA0-2769FFC8E3D4}", 100)]
        GPS_LatitudeRef = 355,

        /// <summary>System.GPS.Longitude</summary>
        [DEVPROPKEY("System.GPS.Longitude", typeof(double[]), "{C4C4DBB2-B593-466B-BBDA-D03D27D5E43A}", 100)]
        GPS_Longitude = 356,

        /// <summary>System.GPS.LongitudeDenominator</summary>
        [DEVPROPKEY("System.GPS.LongitudeDenominator", typeof(uint[]), "{BE6E176C-4534-4D2C-ACE5-31DEDAC1606B}", 100)]
        GPS_LongitudeDenominator = 357,

        /// <summary>System.GPS.LongitudeNumerator</summary>
        [DEVPROPKEY("System.GPS.LongitudeNumerator", typeof(uint[]), "{02B0F689-A914-4E45-821D-1DDA452ED2C4}", 100)]
        GPS_LongitudeNumerator = 358,

        /// <summary>System.GPS.LongitudeRef</summary>
        [DEVPROPKEY("System.GPS.LongitudeRef", typeof(string), "{33DCF22B-28D5-464C-8035-1EE9EFD25278}", 100)]
        GPS_LongitudeRef = 359,

        /// <summary>System.GPS.MapDatum</summary>
        [DEVPROPKEY("System.GPS.MapDatum", typeof(string), "{2CA2DAE6-EDDC-407D-BEF1-773942ABFA95}", 100)]
        GPS_MapDatum = 360,

        /// <summary>System.GPS.MeasureMode</summary>
        [DEVPROPKEY("System.GPS.MeasureMode", typeof(string), "{A015ED5D-AAEA-4D58-8A86-3C586920EA0B}", 100)]
        GPS_MeasureMode = 361,

        /// <summary>System.GPS.ProcessingMethod</summary>
        [DEVPROPKEY("System.GPS.ProcessingMethod", typeof(string), "{59D49E61-840F-4AA9-A939-E2099B7F6399}", 100)]
        GPS_ProcessingMethod = 362,

        /// <summary>System.GPS.Satellites</summary>
        [DEVPROPKEY("System.GPS.Satellites", typeof(string), "{467EE575-1F25-4557-AD4E-B8B58B0D9C15}", 100)]
        GPS_Satellites = 363,

        /// <summary>System.GPS.Speed</summary>
        [DEVPROPKEY("System.GPS.Speed", typeof(double), "{DA5D0862-6E76-4E1B-BABD-70021BD25494}", 100)]
        GPS_Speed = 364,

        /// <summary>System.GPS.SpeedDenominator</summary>
        [DEVPROPKEY("System.GPS.SpeedDenominator", typeof(uint), "{7D122D5A-AE5E-4335-8841-D71E7CE72F53}", 100)]
        GPS_SpeedDenominator = 365,

        /// <summary>System.GPS.SpeedNumerator</summary>
        [DEVPROPKEY("System.GPS.SpeedNumerator", typeof(uint), "{ACC9CE3D-C213-4942-8B48-6D0820F21C6D}", 100)]
        GPS_SpeedNumerator = 366,

        /// <summary>System.GPS.SpeedRef</summary>
        [DEVPROPKEY("System.GPS.SpeedRef", typeof(string), "{ECF7F4C9-544F-4D6D-9D98-8AD79ADAF453}", 100)]
        GPS_SpeedRef = 367,

        /// <summary>System.GPS.Status</summary>
        [DEVPROPKEY("System.GPS.Status", typeof(string), "{125491F4-818F-46B2-91B5-D537753617B2}", 100)]
        GPS_Status = 368,

        /// <summary>System.GPS.Track</summary>
        [DEVPROPKEY("System.GPS.Track", typeof(double), "{76C09943-7C33-49E3-9E7E-CDBA872CFADA}", 100)]
        GPS_Track = 369,

        /// <summary>System.GPS.TrackDenominator</summary>
        [DEVPROPKEY("System.GPS.TrackDenominator", typeof(uint), "{C8D1920C-01F6-40C0-AC86-2F3A4AD00770}", 100)]
        GPS_TrackDenominator = 370,

        /// <summary>System.GPS.TrackNumerator</summary>
        [DEVPROPKEY("System.GPS.TrackNumerator", typeof(uint), "{702926F4-44A6-43E1-AE71-45627116893B}", 100)]
        GPS_TrackNumerator = 371,

        /// <summary>System.GPS.TrackRef</summary>
        [DEVPROPKEY("System.GPS.TrackRef", typeof(string), "{35DBE6FE-44C3-4400-AAAE-D2C799C407E8}", 100)]
        GPS_TrackRef = 372,

        /// <summary>System.GPS.VersionID</summary>
        [DEVPROPKEY("System.GPS.VersionID", typeof(byte[]), "{22704DA4-C6B2-4A99-8E56-F16DF8C92599}", 100)]
        GPS_VersionID = 373,

        /// <summary>System.Image.BitDepth</summary>
        [DEVPROPKEY("System.Image.BitDepth", typeof(uint), DEVPROPKEY_FORMAT.PSGUID_IMAGESUMMARYINFORMATION, 7)]
        Image_BitDepth = 374,

        /// <summary>System.Image.ColorSpace</summary>
        [DEVPROPKEY("System.Image.ColorSpace", typeof(ushort), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 40961)]
        Image_ColorSpace = 375,

        /// <summary>System.Image.CompressedBitsPerPixel</summary>
        [DEVPROPKEY("System.Image.CompressedBitsPerPixel", typeof(double), "{364B6FA9-37AB-482A-BE2B-AE02F60D4318}", 100)]
        Image_CompressedBitsPerPixel = 376,

        /// <summary>System.Image.CompressedBitsPerPixelDenominator</summary>
        [DEVPROPKEY("System.Image.CompressedBitsPerPixelDenominator", typeof(uint), "{1F8844E1-24AD-4508-9DFD-5326A415CE02}", 100)]
        Image_CompressedBitsPerPixelDenominator = 377,

        /// <summary>System.Image.CompressedBitsPerPixelNumerator</summary>
        [DEVPROPKEY("System.Image.CompressedBitsPerPixelNumerator", typeof(uint), "{D21A7148-D32C-4624-8900-277210F79C0F}", 100)]
        Image_CompressedBitsPerPixelNumerator = 378,

        /// <summary>System.Image.Compression</summary>
        [DEVPROPKEY("System.Image.Compression", typeof(ushort), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 259)]
        Image_Compression = 379,

        /// <summary>System.Image.CompressionText</summary>
        [DEVPROPKEY("System.Image.CompressionText", typeof(string), "{3F08E66F-2F44-4BB9-A682-AC35D2562322}", 100)]
        Image_CompressionText = 380,

        /// <summary>System.Image.Dimensions</summary>
        [DEVPROPKEY("System.Image.Dimensions", typeof(string), DEVPROPKEY_FORMAT.PSGUID_IMAGESUMMARYINFORMATION, 13)]
        Image_Dimensions = 381,

        /// <summary>System.Image.HorizontalResolution</summary>
        [DEVPROPKEY("System.Image.HorizontalResolution", typeof(double), DEVPROPKEY_FORMAT.PSGUID_IMAGESUMMARYINFORMATION, 5)]
        Image_HorizontalResolution = 382,

        /// <summary>System.Image.HorizontalSize</summary>
        [DEVPROPKEY("System.Image.HorizontalSize", typeof(uint), DEVPROPKEY_FORMAT.PSGUID_IMAGESUMMARYINFORMATION, 3)]
        Image_HorizontalSize = 383,

        /// <summary>System.Image.ImageID</summary>
        [DEVPROPKEY("System.Image.ImageID", typeof(string), "{10DABE05-32AA-4C29-BF1A-63E2D220587F}", 100)]
        Image_ImageID = 384,

        /// <summary>System.Image.ResolutionUnit</summary>
        [DEVPROPKEY("System.Image.ResolutionUnit", typeof(short), "{19B51FA6-1F92-4A5C-AB48-7DF0ABD67444}", 100)]
        Image_ResolutionUnit = 385,

        /// <summary>System.Image.VerticalResolution</summary>
        [DEVPROPKEY("System.Image.VerticalResolution", typeof(double), DEVPROPKEY_FORMAT.PSGUID_IMAGESUMMARYINFORMATION, 6)]
        Image_VerticalResolution = 386,

        /// <summary>System.Image.VerticalSize</summary>
        [DEVPROPKEY("System.Image.VerticalSize", typeof(uint), DEVPROPKEY_FORMAT.PSGUID_IMAGESUMMARYINFORMATION, 4)]
        Image_VerticalSize = 387,

        /// <summary>System.Journal.Contacts</summary>
        [DEVPROPKEY("System.Journal.Contacts", typeof(string[]), "{DEA7C82C-1D89-4A66-9427-A4E3DEBABCB1}", 100)]
        Journal_Contacts = 388,

        /// <summary>System.Journal.EntryType</summary>
        [DEVPROPKEY("System.Journal.EntryType", typeof(string), "{95BEB1FC-326D-4644-B396-CD3ED90E6DDF}", 100)]
        Journal_EntryType = 389,

        /// <summary>System.LayoutPattern.ContentViewModeForBrowse</summary>
        [DEVPROPKEY("System.LayoutPattern.ContentViewModeForBrowse", typeof(string), "{C9944A21-A406-48FE-8225-AEC7E24C211B}", 500)]
        LayoutPattern_ContentViewModeForBrowse = 390,

        /// <summary>System.LayoutPattern.ContentViewModeForSearch</summary>
        [DEVPROPKEY("System.LayoutPattern.ContentViewModeForSearch", typeof(string), "{C9944A21-A406-48FE-8225-AEC7E24C211B}", 501)]
        LayoutPattern_ContentViewModeForSearch = 391,

        /// <summary>System.Link.Arguments</summary>
        [DEVPROPKEY("System.Link.Arguments", typeof(string), "{436F2667-14E2-4FEB-B30A-146C53B5B674}", 100)]
        Link_Arguments = 392,

        /// <summary>System.Link.Comment</summary>
        [DEVPROPKEY("System.Link.Comment", typeof(string), DEVPROPKEY_FORMAT.PSGUID_LINK, 5)]
        Link_Comment = 393,

        /// <summary>System.Link.DateVisited</summary>
        [DEVPROPKEY("System.Link.DateVisited", typeof(DateTime), "{5CBF2787-48CF-4208-B90E-EE5E5D420294}", 23)]
        Link_DateVisited = 394,

        /// <summary>System.Link.Description</summary>
        [DEVPROPKEY("System.Link.Description", typeof(string), "{5CBF2787-48CF-4208-B90E-EE5E5D420294}", 21)]
        Link_Description = 395,

        /// <summary>System.Link.Status</summary>
        [DEVPROPKEY("System.Link.Status", typeof(int), DEVPROPKEY_FORMAT.PSGUID_LINK, 3)]
        Link_Status = 396,

        /// <summary>System.Link.TargetExtension</summary>
        [DEVPROPKEY("System.Link.TargetExtension", typeof(string[]), "{7A7D76F4-B630-4BD7-95FF-37CC51A975C9}", 2)]
        Link_TargetExtension = 397,

        /// <summary>System.Link.TargetParsingPath</summary>
        [DEVPROPKEY("System.Link.TargetParsingPath", typeof(string), DEVPROPKEY_FORMAT.PSGUID_LINK, 2)]
        Link_TargetParsingPath = 398,

        /// <summary>System.Link.TargetSFGAOFlags</summary>
        [DEVPROPKEY("System.Link.TargetSFGAOFlags", typeof(uint), DEVPROPKEY_FORMAT.PSGUID_LINK, 8)]
        Link_TargetSFGAOFlags = 399,

        /// <summary>System.Media.AuthorUrl</summary>
        [DEVPROPKEY("System.Media.AuthorUrl", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 32)]
        Media_AuthorUrl = 400,

        /// <summary>System.Media.AverageLevel</summary>
        [DEVPROPKEY("System.Media.AverageLevel", typeof(uint), "{09EDD5B6-B301-43C5-9990-D00302EFFD46}", 100)]
        Media_AverageLevel = 401,

        /// <summary>System.Media.ClassPrimaryID</summary>
        [DEVPROPKEY("System.Media.ClassPrimaryID", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 13)]
        Media_ClassPrimaryID = 402,

        /// <summary>System.Media.ClassSecondaryID</summary>
        [DEVPROPKEY("System.Media.ClassSecondaryID", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 14)]
        Media_ClassSecondaryID = 403,

        /// <summary>System.Media.CollectionGroupID</summary>
        [DEVPROPKEY("System.Media.CollectionGroupID", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 24)]
        Media_CollectionGroupID = 404,

        /// <summary>System.Media.CollectionID</summary>
        [DEVPROPKEY("System.Media.CollectionID", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 25)]
        Media_CollectionID = 405,

        /// <summary>System.Media.ContentDistributor</summary>
        [DEVPROPKEY("System.Media.ContentDistributor", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 18)]
        Media_ContentDistributor = 406,

        /// <summary>System.Media.ContentID</summary>
        [DEVPROPKEY("System.Media.ContentID", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 26)]
        Media_ContentID = 407,

        /// <summary>System.Media.CreatorApplication</summary>
        [DEVPROPKEY("System.Media.CreatorApplication", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 27)]
        Media_CreatorApplication = 408,

        /// <summary>System.Media.CreatorApplicationVersion</summary>
        [DEVPROPKEY("System.Media.CreatorApplicationVersion", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 28)]
        Media_CreatorApplicationVersion = 409,

        /// <summary>System.Media.DateEncoded</summary>
        [DEVPROPKEY("System.Media.DateEncoded", typeof(DateTime), "{2E4B640D-5019-46D8-8881-55414CC5CAA0}", 100)]
        Media_DateEncoded = 410,

        /// <summary>System.Media.DateReleased</summary>
        [DEVPROPKEY("System.Media.DateReleased", typeof(string), "{DE41CC29-6971-4290-B472-F59F2E2F31E2}", 100)]
        Media_DateReleased = 411,

        /// <summary>System.Media.Duration</summary>
        [DEVPROPKEY("System.Media.Duration", typeof(ulong), DEVPROPKEY_FORMAT.FMTID_AudioSummaryInformation, 3)]
        Media_Duration = 412,

        /// <summary>System.Media.DVDID</summary>
        [DEVPROPKEY("System.Media.DVDID", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 15)]
        Media_DVDID = 413,

        /// <summary>System.Media.EncodedBy</summary>
        [DEVPROPKEY("System.Media.EncodedBy", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 36)]
        Media_EncodedBy = 414,

        /// <summary>System.Media.EncodingSettings</summary>
        [DEVPROPKEY("System.Media.EncodingSettings", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 37)]
        Media_EncodingSettings = 415,

        /// <summary>System.Media.FrameCount</summary>
        [DEVPROPKEY("System.Media.FrameCount", typeof(uint), DEVPROPKEY_FORMAT.PSGUID_IMAGESUMMARYINFORMATION, 12)]
        Media_FrameCount = 416,

        /// <summary>System.Media.MCDI</summary>
        [DEVPROPKEY("System.Media.MCDI", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 16)]
        Media_MCDI = 417,

        /// <summary>System.Media.MetadataContentProvider</summary>
        [DEVPROPKEY("System.Media.MetadataContentProvider", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 17)]
        Media_MetadataContentProvider = 418,

        /// <summary>System.Media.Producer</summary>
        [DEVPROPKEY("System.Media.Producer", typeof(string[]), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 22)]
        Media_Producer = 419,

        /// <summary>System.Media.PromotionUrl</summary>
        [DEVPROPKEY("System.Media.PromotionUrl", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 33)]
        Media_PromotionUrl = 420,

        /// <summary>System.Media.ProtectionType</summary>
        [DEVPROPKEY("System.Media.ProtectionType", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 38)]
        Media_ProtectionType = 421,

        /// <summary>System.Media.ProviderRating</summary>
        [DEVPROPKEY("System.Media.ProviderRating", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 39)]
        Media_ProviderRating = 422,

        /// <summary>System.Media.ProviderStyle</summary>
        [DEVPROPKEY("System.Media.ProviderStyle", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 40)]
        Media_ProviderStyle = 423,

        /// <summary>System.Media.Publisher</summary>
        [DEVPROPKEY("System.Media.Publisher", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 30)]
        Media_Publisher = 424,

        /// <summary>System.Media.SubscriptionContentId</summary>
        [DEVPROPKEY("System.Media.SubscriptionContentId", typeof(string), "{9AEBAE7A-9644-487D-A92C-657585ED751A}", 100)]
        Media_SubscriptionContentId = 425,

        /// <summary>System.Media.SubTitle</summary>
        [DEVPROPKEY("System.Media.SubTitle", typeof(string), DEVPROPKEY_FORMAT.FMTID_MUSIC, 38)]
        Media_SubTitle = 426,

        /// <summary>System.Media.UniqueFileIdentifier</summary>
        [DEVPROPKEY("System.Media.UniqueFileIdentifier", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 35)]
        Media_UniqueFileIdentifier = 427,

        /// <summary>System.Media.UserNoAutoInfo</summary>
        [DEVPROPKEY("System.Media.UserNoAutoInfo", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 41)]
        Media_UserNoAutoInfo = 428,

        /// <summary>System.Media.UserWebUrl</summary>
        [DEVPROPKEY("System.Media.UserWebUrl", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 34)]
        Media_UserWebUrl = 429,

        /// <summary>System.Media.Writer</summary>
        [DEVPROPKEY("System.Media.Writer", typeof(string[]), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 23)]
        Media_Writer = 430,

        /// <summary>System.Media.Year</summary>
        [DEVPROPKEY("System.Media.Year", typeof(uint), DEVPROPKEY_FORMAT.FMTID_MUSIC, 5)]
        Media_Year = 431,

        /// <summary>System.Message.AttachmentContents</summary>
        [DEVPROPKEY("System.Message.AttachmentContents", typeof(string), "{3143BF7C-80A8-4854-8880-E2E40189BDD0}", 100)]
        Message_AttachmentContents = 432,

        /// <summary>System.Message.AttachmentNames</summary>
        [DEVPROPKEY("System.Message.AttachmentNames", typeof(string[]), "{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}", 21)]
        Message_AttachmentNames = 433,

        /// <summary>System.Message.BccAddress</summary>
        [DEVPROPKEY("System.Message.BccAddress", typeof(string[]), "{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}", 2)]
        Message_BccAddress = 434,

        /// <summary>System.Message.BccName</summary>
        [DEVPROPKEY("System.Message.BccName", typeof(string[]), "{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}", 3)]
        Message_BccName = 435,

        /// <summary>System.Message.CcAddress</summary>
        [DEVPROPKEY("System.Message.CcAddress", typeof(string[]), "{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}", 4)]
        Message_CcAddress = 436,

        /// <summary>System.Message.CcName</summary>
        [DEVPROPKEY("System.Message.CcName", typeof(string[]), "{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}", 5)]
        Message_CcName = 437,

        /// <summary>System.Message.ConversationID</summary>
        [DEVPROPKEY("System.Message.ConversationID", typeof(string), "{DC8F80BD-AF1E-4289-85B6-3DFC1B493992}", 100)]
        Message_ConversationID = 438,

        /// <summary>System.Message.ConversationIndex</summary>
        [DEVPROPKEY("System.Message.ConversationIndex", typeof(byte[]), "{DC8F80BD-AF1E-4289-85B6-3DFC1B493992}", 101)]
        Message_ConversationIndex = 439,

        /// <summary>System.Message.DateReceived</summary>
        [DEVPROPKEY("System.Message.DateReceived", typeof(DateTime), "{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}", 20)]
        Message_DateReceived = 440,

        /// <summary>System.Message.DateSent</summary>
        [DEVPROPKEY("System.Message.DateSent", typeof(DateTime), "{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}", 19)]
        Message_DateSent = 441,

        /// <summary>System.Message.Flags</summary>
        [DEVPROPKEY("System.Message.Flags", typeof(int), "{A82D9EE7-CA67-4312-965E-226BCEA85023}", 100)]
        Message_Flags = 442,

        /// <summary>System.Message.FromAddress</summary>
        [DEVPROPKEY("System.Message.FromAddress", typeof(string[]), "{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}", 13)]
        Message_FromAddress = 443,

        /// <summary>System.Message.FromName</summary>
        [DEVPROPKEY("System.Message.FromName", typeof(string[]), "{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}", 14)]
        Message_FromName = 444,

        /// <summary>System.Message.HasAttachments</summary>
        [DEVPROPKEY("System.Message.HasAttachments", typeof(bool), "{9C1FCF74-2D97-41BA-B4AE-CB2E3661A6E4}", 8)]
        Message_HasAttachments = 445,

        /// <summary>System.Message.IsFwdOrReply</summary>
        [DEVPROPKEY("System.Message.IsFwdOrReply", typeof(int), "{9A9BC088-4F6D-469E-9919-E705412040F9}", 100)]
        Message_IsFwdOrReply = 446,

        /// <summary>System.Message.MessageClass</summary>
        [DEVPROPKEY("System.Message.MessageClass", typeof(string), "{CD9ED458-08CE-418F-A70E-F912C7BB9C5C}", 103)]
        Message_MessageClass = 447,

        /// <summary>System.Message.ProofInProgress</summary>
        [DEVPROPKEY("System.Message.ProofInProgress", typeof(bool), "{9098F33C-9A7D-48A8-8DE5-2E1227A64E91}", 100)]
        Message_ProofInProgress = 448,

        /// <summary>System.Message.SenderAddress</summary>
        [DEVPROPKEY("System.Message.SenderAddress", typeof(string), "{0BE1C8E7-1981-4676-AE14-FDD78F05A6E7}", 100)]
        Message_SenderAddress = 449,

        /// <summary>System.Message.SenderName</summary>
        [DEVPROPKEY("System.Message.SenderName", typeof(string), "{0DA41CFA-D224-4A18-AE2F-596158DB4B3A}", 100)]
        Message_SenderName = 450,

        /// <summary>System.Message.Store</summary>
        [DEVPROPKEY("System.Message.Store", typeof(string), "{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}", 15)]
        Message_Store = 451,

        /// <summary>System.Message.ToAddress</summary>
        [DEVPROPKEY("System.Message.ToAddress", typeof(string[]), "{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}", 16)]
        Message_ToAddress = 452,

        /// <summary>System.Message.ToDoFlags</summary>
        [DEVPROPKEY("System.Message.ToDoFlags", typeof(int), "{1F856A9F-6900-4ABA-9505-2D5F1B4D66CB}", 100)]
        Message_ToDoFlags = 453,

        /// <summary>System.Message.ToDoTitle</summary>
        [DEVPROPKEY("System.Message.ToDoTitle", typeof(string), "{BCCC8A3C-8CEF-42E5-9B1C-C69079398BC7}", 100)]
        Message_ToDoTitle = 454,

        /// <summary>System.Message.ToName</summary>
        [DEVPROPKEY("System.Message.ToName", typeof(string[]), "{E3E0584C-B788-4A5A-BB20-7F5A44C9ACDD}", 17)]
        Message_ToName = 455,

        /// <summary>System.Music.AlbumArtist</summary>
        [DEVPROPKEY("System.Music.AlbumArtist", typeof(string), DEVPROPKEY_FORMAT.FMTID_MUSIC, 13)]
        Music_AlbumArtist = 456,

        /// <summary>System.Music.AlbumID</summary>
        [DEVPROPKEY("System.Music.AlbumID", typeof(string), DEVPROPKEY_FORMAT.FMTID_MUSIC, 100)]
        Music_AlbumID = 457,

        /// <summary>System.Music.AlbumTitle</summary>
        [DEVPROPKEY("System.Music.AlbumTitle", typeof(string), DEVPROPKEY_FORMAT.FMTID_MUSIC, 4)]
        Music_AlbumTitle = 458,

        /// <summary>System.Music.Artist</summary>
        [DEVPROPKEY("System.Music.Artist", typeof(string[]), DEVPROPKEY_FORMAT.FMTID_MUSIC, 2)]
        Music_Artist = 459,

        /// <summary>System.Music.BeatsPerMinute</summary>
        [DEVPROPKEY("System.Music.BeatsPerMinute", typeof(string), DEVPROPKEY_FORMAT.FMTID_MUSIC, 35)]
        Music_BeatsPerMinute = 460,

        /// <summary>System.Music.Composer</summary>
        [DEVPROPKEY("System.Music.Composer", typeof(string[]), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 19)]
        Music_Composer = 461,

        /// <summary>System.Music.Conductor</summary>
        [DEVPROPKEY("System.Music.Conductor", typeof(string[]), DEVPROPKEY_FORMAT.FMTID_MUSIC, 36)]
        Music_Conductor = 462,

        /// <summary>System.Music.ContentGroupDescription</summary>
        [DEVPROPKEY("System.Music.ContentGroupDescription", typeof(string), DEVPROPKEY_FORMAT.FMTID_MUSIC, 33)]
        Music_ContentGroupDescription = 463,

        /// <summary>System.Music.DisplayArtist</summary>
        [DEVPROPKEY("System.Music.DisplayArtist", typeof(string), "{FD122953-FA93-4EF7-92C3-04C946B2F7C8}", 100)]
        Music_DisplayArtist = 464,

        /// <summary>System.Music.Genre</summary>
        [DEVPROPKEY("System.Music.Genre", typeof(string[]), DEVPROPKEY_FORMAT.FMTID_MUSIC, 11)]
        Music_Genre = 465,

        /// <summary>System.Music.InitialKey</summary>
        [DEVPROPKEY("System.Music.InitialKey", typeof(string), DEVPROPKEY_FORMAT.FMTID_MUSIC, 34)]
        Music_InitialKey = 466,

        /// <summary>System.Music.IsCompilation</summary>
        [DEVPROPKEY("System.Music.IsCompilation", typeof(bool), "{C449D5CB-9EA4-4809-82E8-AF9D59DED6D1}", 100)]
        Music_IsCompilation = 467,

        /// <summary>System.Music.Lyrics</summary>
        [DEVPROPKEY("System.Music.Lyrics", typeof(string), DEVPROPKEY_FORMAT.FMTID_MUSIC, 12)]
        Music_Lyrics = 468,

        /// <summary>System.Music.Mood</summary>
        [DEVPROPKEY("System.Music.Mood", typeof(string), DEVPROPKEY_FORMAT.FMTID_MUSIC, 39)]
        Music_Mood = 469,

        /// <summary>System.Music.PartOfSet</summary>
        [DEVPROPKEY("System.Music.PartOfSet", typeof(string), DEVPROPKEY_FORMAT.FMTID_MUSIC, 37)]
        Music_PartOfSet = 470,

        /// <summary>System.Music.Period</summary>
        [DEVPROPKEY("System.Music.Period", typeof(string), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 31)]
        Music_Period = 471,

        /// <summary>System.Music.SynchronizedLyrics</summary>
        [DEVPROPKEY("System.Music.SynchronizedLyrics", typeof(BLOB), "{6B223B6A-162E-4AA9-B39F-05D678FC6D77}", 100)]
        Music_SynchronizedLyrics = 472,

        /// <summary>System.Music.TrackNumber</summary>
        [DEVPROPKEY("System.Music.TrackNumber", typeof(uint), DEVPROPKEY_FORMAT.FMTID_MUSIC, 7)]
        Music_TrackNumber = 473,

        /// <summary>System.Note.Color</summary>
        [DEVPROPKEY("System.Note.Color", typeof(ushort), "{4776CAFA-BCE4-4CB1-A23E-265E76D8EB11}", 100)]
        Note_Color = 474,

        /// <summary>System.Note.ColorText</summary>
        [DEVPROPKEY("System.Note.ColorText", typeof(string), "{46B4E8DE-CDB2-440D-885C-1658EB65B914}", 100)]
        Note_ColorText = 475,

        /// <summary>System.Photo.Aperture</summary>
        [DEVPROPKEY("System.Photo.Aperture", typeof(double), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 37378)]
        Photo_Aperture = 476,

        /// <summary>System.Photo.ApertureDenominator</summary>
        [DEVPROPKEY("System.Photo.ApertureDenominator", typeof(uint), "{E1A9A38B-6685-46BD-875E-570DC7AD7320}", 100)]
        Photo_ApertureDenominator = 477,

        /// <summary>System.Photo.ApertureNumerator</summary>
        [DEVPROPKEY("System.Photo.ApertureNumerator", typeof(uint), "{0337ECEC-39FB-4581-A0BD-4C4CC51E9914}", 100)]
        Photo_ApertureNumerator = 478,

        /// <summary>System.Photo.Brightness</summary>
        [DEVPROPKEY("System.Photo.Brightness", typeof(double), "{1A701BF6-478C-4361-83AB-3701BB053C58}", 100)]
        Photo_Brightness = 479,

        /// <summary>System.Photo.BrightnessDenominator</summary>
        [DEVPROPKEY("System.Photo.BrightnessDenominator", typeof(uint), "{6EBE6946-2321-440A-90F0-C043EFD32476}", 100)]
        Photo_BrightnessDenominator = 480,

        /// <summary>System.Photo.BrightnessNumerator</summary>
        [DEVPROPKEY("System.Photo.BrightnessNumerator", typeof(uint), "{9E7D118F-B314-45A0-8CFB-D654B917C9E9}", 100)]
        Photo_BrightnessNumerator = 481,

        /// <summary>System.Photo.CameraManufacturer</summary>
        [DEVPROPKEY("System.Photo.CameraManufacturer", typeof(string), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 271)]
        Photo_CameraManufacturer = 482,

        /// <summary>System.Photo.CameraModel</summary>
        [DEVPROPKEY("System.Photo.CameraModel", typeof(string), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 272)]
        Photo_CameraModel = 483,

        /// <summary>System.Photo.CameraSerialNumber</summary>
        [DEVPROPKEY("System.Photo.CameraSerialNumber", typeof(string), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 273)]
        Photo_CameraSerialNumber = 484,

        /// <summary>System.Photo.Contrast</summary>
        [DEVPROPKEY("System.Photo.Contrast", typeof(uint), "{2A785BA9-8D23-4DED-82E6-60A350C86A10}", 100)]
        Photo_Contrast = 485,

        /// <summary>System.Photo.ContrastText</summary>
        [DEVPROPKEY("System.Photo.ContrastText", typeof(string), "{59DDE9F2-5253-40EA-9A8B-479E96C6249A}", 100)]
        Photo_ContrastText = 486,

        /// <summary>System.Photo.DateTaken</summary>
        [DEVPROPKEY("System.Photo.DateTaken", typeof(DateTime), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 36867)]
        Photo_DateTaken = 487,

        /// <summary>System.Photo.DigitalZoom</summary>
        [DEVPROPKEY("System.Photo.DigitalZoom", typeof(double), "{F85BF840-A925-4BC2-B0C4-8E36B598679E}", 100)]
        Photo_DigitalZoom = 488,

        /// <summary>System.Photo.DigitalZoomDenominator</summary>
        [DEVPROPKEY("System.Photo.DigitalZoomDenominator", typeof(uint), "{745BAF0E-E5C1-4CFB-8A1B-D031A0A52393}", 100)]
        Photo_DigitalZoomDenominator = 489,

        /// <summary>System.Photo.DigitalZoomNumerator</summary>
        [DEVPROPKEY("System.Photo.DigitalZoomNumerator", typeof(uint), "{16CBB924-6500-473B-A5BE-F1599BCBE413}", 100)]
        Photo_DigitalZoomNumerator = 490,

        /// <summary>System.Photo.Event</summary>
        [DEVPROPKEY("System.Photo.Event", typeof(string[]), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 18248)]
        Photo_Event = 491,

        /// <summary>System.Photo.EXIFVersion</summary>
        [DEVPROPKEY("System.Photo.EXIFVersion", typeof(string), "{D35F743A-EB2E-47F2-A286-844132CB1427}", 100)]
        Photo_EXIFVersion = 492,

        /// <summary>System.Photo.ExposureBias</summary>
        [DEVPROPKEY("System.Photo.ExposureBias", typeof(double), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 37380)]
        Photo_ExposureBias = 493,

        /// <summary>System.Photo.ExposureBiasDenominator</summary>
        [DEVPROPKEY("System.Photo.ExposureBiasDenominator", typeof(int), "{AB205E50-04B7-461C-A18C-2F233836E627}", 100)]
        Photo_ExposureBiasDenominator = 494,

        /// <summary>System.Photo.ExposureBiasNumerator</summary>
        [DEVPROPKEY("System.Photo.ExposureBiasNumerator", typeof(int), "{738BF284-1D87-420B-92CF-5834BF6EF9ED}", 100)]
        Photo_ExposureBiasNumerator = 495,

        /// <summary>System.Photo.ExposureIndex</summary>
        [DEVPROPKEY("System.Photo.ExposureIndex", typeof(double), "{967B5AF8-995A-46ED-9E11-35B3C5B9782D}", 100)]
        Photo_ExposureIndex = 496,

        /// <summary>System.Photo.ExposureIndexDenominator</summary>
        [DEVPROPKEY("System.Photo.ExposureIndexDenominator", typeof(uint), "{93112F89-C28B-492F-8A9D-4BE2062CEE8A}", 100)]
        Photo_ExposureIndexDenominator = 497,

        /// <summary>System.Photo.ExposureIndexNumerator</summary>
        [DEVPROPKEY("System.Photo.ExposureIndexNumerator", typeof(uint), "{CDEDCF30-8919-44DF-8F4C-4EB2FFDB8D89}", 100)]
        Photo_ExposureIndexNumerator = 498,

        /// <summary>System.Photo.ExposureProgram</summary>
        [DEVPROPKEY("System.Photo.ExposureProgram", typeof(uint), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 34850)]
        Photo_ExposureProgram = 499,

        /// <summary>System.Photo.ExposureProgramText</summary>
        [DEVPROPKEY("System.Photo.ExposureProgramText", typeof(string), "{FEC690B7-5F30-4646-AE47-4CAAFBA884A3}", 100)]
        Photo_ExposureProgramText = 500,

        /// <summary>System.Photo.ExposureTime</summary>
        [DEVPROPKEY("System.Photo.ExposureTime", typeof(double), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 33434)]
        Photo_ExposureTime = 501,

        /// <summary>System.Photo.ExposureTimeDenominator</summary>
        [DEVPROPKEY("System.Photo.ExposureTimeDenominator", typeof(uint), "{55E98597-AD16-42E0-B624-21599A199838}", 100)]
        Photo_ExposureTimeDenominator = 502,

        /// <summary>System.Photo.ExposureTimeNumerator</summary>
        [DEVPROPKEY("System.Photo.ExposureTimeNumerator", typeof(uint), "{257E44E2-9031-4323-AC38-85C552871B2E}", 100)]
        Photo_ExposureTimeNumerator = 503,

        /// <summary>System.Photo.Flash</summary>
        [DEVPROPKEY("System.Photo.Flash", typeof(byte), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 37385)]
        Photo_Flash = 504,

        /// <summary>System.Photo.FlashEnergy</summary>
        [DEVPROPKEY("System.Photo.FlashEnergy", typeof(double), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 41483)]
        Photo_FlashEnergy = 505,

        /// <summary>System.Photo.FlashEnergyDenominator</summary>
        [DEVPROPKEY("System.Photo.FlashEnergyDenominator", typeof(uint), "{D7B61C70-6323-49CD-A5FC-C84277162C97}", 100)]
        Photo_FlashEnergyDenominator = 506,

        /// <summary>System.Photo.FlashEnergyNumerator</summary>
        [DEVPROPKEY("System.Photo.FlashEnergyNumerator", typeof(uint), "{FCAD3D3D-0858-400F-AAA3-2F66CCE2A6BC}", 100)]
        Photo_FlashEnergyNumerator = 507,

        /// <summary>System.Photo.FlashManufacturer</summary>
        [DEVPROPKEY("System.Photo.FlashManufacturer", typeof(string), "{AABAF6C9-E0C5-4719-8585-57B103E584FE}", 100)]
        Photo_FlashManufacturer = 508,

        /// <summary>System.Photo.FlashModel</summary>
        [DEVPROPKEY("System.Photo.FlashModel", typeof(string), "{FE83BB35-4D1A-42E2-916B-06F3E1AF719E}", 100)]
        Photo_FlashModel = 509,

        /// <summary>System.Photo.FlashText</summary>
        [DEVPROPKEY("System.Photo.FlashText", typeof(string), "{6B8B68F6-200B-47EA-8D25-D8050F57339F}", 100)]
        Photo_FlashText = 510,

        /// <summary>System.Photo.FNumber</summary>
        [DEVPROPKEY("System.Photo.FNumber", typeof(double), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 33437)]
        Photo_FNumber = 511,

        /// <summary>System.Photo.FNumberDenominator</summary>
        [DEVPROPKEY("System.Photo.FNumberDenominator", typeof(uint), "{E92A2496-223B-4463-A4E3-30EABBA79D80}", 100)]
        Photo_FNumberDenominator = 512,

        /// <summary>System.Photo.FNumberNumerator</summary>
        [DEVPROPKEY("System.Photo.FNumberNumerator", typeof(uint), "{1B97738A-FDFC-462F-9D93-1957E08BE90C}", 100)]
        Photo_FNumberNumerator = 513,

        /// <summary>System.Photo.FocalLength</summary>
        [DEVPROPKEY("System.Photo.FocalLength", typeof(double), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 37386)]
        Photo_FocalLength = 514,

        /// <summary>System.Photo.FocalLengthDenominator</summary>
        [DEVPROPKEY("System.Photo.FocalLengthDenominator", typeof(uint), "{305BC615-DCA1-44A5-9FD4-10C0BA79412E}", 100)]
        Photo_FocalLengthDenominator = 515,

        /// <summary>System.Photo.FocalLengthInFilm</summary>
        [DEVPROPKEY("System.Photo.FocalLengthInFilm", typeof(ushort), "{A0E74609-B84D-4F49-B860-462BD9971F98}", 100)]
        Photo_FocalLengthInFilm = 516,

        /// <summary>System.Photo.FocalLengthNumerator</summary>
        [DEVPROPKEY("System.Photo.FocalLengthNumerator", typeof(uint), "{776B6B3B-1E3D-4B0C-9A0E-8FBAF2A8492A}", 100)]
        Photo_FocalLengthNumerator = 517,

        /// <summary>System.Photo.FocalPlaneXResolution</summary>
        [DEVPROPKEY("System.Photo.FocalPlaneXResolution", typeof(double), "{CFC08D97-C6F7-4484-89DD-EBEF4356FE76}", 100)]
        Photo_FocalPlaneXResolution = 518,

        /// <summary>System.Photo.FocalPlaneXResolutionDenominator</summary>
        [DEVPROPKEY("System.Photo.FocalPlaneXResolutionDenominator", typeof(uint), "{0933F3F5-4786-4F46-A8E8-D64DD37FA521}", 100)]
        Photo_FocalPlaneXResolutionDenominator = 519,

        /// <summary>System.Photo.FocalPlaneXResolutionNumerator</summary>
        [DEVPROPKEY("System.Photo.FocalPlaneXResolutionNumerator", typeof(uint), "{DCCB10AF-B4E2-4B88-95F9-031B4D5AB490}", 100)]
        Photo_FocalPlaneXResolutionNumerator = 520,

        /// <summary>System.Photo.FocalPlaneYResolution</summary>
        [DEVPROPKEY("System.Photo.FocalPlaneYResolution", typeof(double), "{4FFFE4D0-914F-4AC4-8D6F-C9C61DE169B1}", 100)]
        Photo_FocalPlaneYResolution = 521,

        /// <summary>System.Photo.FocalPlaneYResolutionDenominator</summary>
        [DEVPROPKEY("System.Photo.FocalPlaneYResolutionDenominator", typeof(uint), "{1D6179A6-A876-4031-B013-3347B2B64DC8}", 100)]
        Photo_FocalPlaneYResolutionDenominator = 522,

        /// <summary>System.Photo.FocalPlaneYResolutionNumerator</summary>
        [DEVPROPKEY("System.Photo.FocalPlaneYResolutionNumerator", typeof(uint), "{A2E541C5-4440-4BA8-867E-75CFC06828CD}", 100)]
        Photo_FocalPlaneYResolutionNumerator = 523,

        /// <summary>System.Photo.GainControl</summary>
        [DEVPROPKEY("System.Photo.GainControl", typeof(double), "{FA304789-00C7-4D80-904A-1E4DCC7265AA}", 100)]
        Photo_GainControl = 524,

        /// <summary>System.Photo.GainControlDenominator</summary>
        [DEVPROPKEY("System.Photo.GainControlDenominator", typeof(uint), "{42864DFD-9DA4-4F77-BDED-4AAD7B256735}", 100)]
        Photo_GainControlDenominator = 525,

        /// <summary>System.Photo.GainControlNumerator</summary>
        [DEVPROPKEY("System.Photo.GainControlNumerator", typeof(uint), "{8E8ECF7C-B7B8-4EB8-A63F-0EE715C96F9E}", 100)]
        Photo_GainControlNumerator = 526,

        /// <summary>System.Photo.GainControlText</summary>
        [DEVPROPKEY("System.Photo.GainControlText", typeof(string), "{C06238B2-0BF9-4279-A723-25856715CB9D}", 100)]
        Photo_GainControlText = 527,

        /// <summary>System.Photo.ISOSpeed</summary>
        [DEVPROPKEY("System.Photo.ISOSpeed", typeof(ushort), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 34855)]
        Photo_ISOSpeed = 528,

        /// <summary>System.Photo.LensManufacturer</summary>
        [DEVPROPKEY("System.Photo.LensManufacturer", typeof(string), "{E6DDCAF7-29C5-4F0A-9A68-D19412EC7090}", 100)]
        Photo_LensManufacturer = 529,

        /// <summary>System.Photo.LensModel</summary>
        [DEVPROPKEY("System.Photo.LensModel", typeof(string), "{E1277516-2B5F-4869-89B1-2E585BD38B7A}", 100)]
        Photo_LensModel = 530,

        /// <summary>System.Photo.LightSource</summary>
        [DEVPROPKEY("System.Photo.LightSource", typeof(uint), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 37384)]
        Photo_LightSource = 531,

        /// <summary>System.Photo.MakerNote</summary>
        [DEVPROPKEY("System.Photo.MakerNote", typeof(byte[]), "{FA303353-B659-4052-85E9-BCAC79549B84}", 100)]
        Photo_MakerNote = 532,

        /// <summary>System.Photo.MakerNoteOffset</summary>
        [DEVPROPKEY("System.Photo.MakerNoteOffset", typeof(ulong), "{813F4124-34E6-4D17-AB3E-6B1F3C2247A1}", 100)]
        Photo_MakerNoteOffset = 533,

        /// <summary>System.Photo.MaxAperture</summary>
        [DEVPROPKEY("System.Photo.MaxAperture", typeof(double), "{08F6D7C2-E3F2-44FC-AF1E-5AA5C81A2D3E}", 100)]
        Photo_MaxAperture = 534,

        /// <summary>System.Photo.MaxApertureDenominator</summary>
        [DEVPROPKEY("System.Photo.MaxApertureDenominator", typeof(uint), "{C77724D4-601F-46C5-9B89-C53F93BCEB77}", 100)]
        Photo_MaxApertureDenominator = 535,

        /// <summary>System.Photo.MaxApertureNumerator</summary>
        [DEVPROPKEY("System.Photo.MaxApertureNumerator", typeof(uint), "{C107E191-A459-44C5-9AE6-B952AD4B906D}", 100)]
        Photo_MaxApertureNumerator = 536,

        /// <summary>System.Photo.MeteringMode</summary>
        [DEVPROPKEY("System.Photo.MeteringMode", typeof(ushort), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 37383)]
        Photo_MeteringMode = 537,

        /// <summary>System.Photo.MeteringModeText</summary>
        [DEVPROPKEY("System.Photo.MeteringModeText", typeof(string), "{F628FD8C-7BA8-465A-A65B-C5AA79263A9E}", 100)]
        Photo_MeteringModeText = 538,

        /// <summary>System.Photo.Orientation</summary>
        [DEVPROPKEY("System.Photo.Orientation", typeof(ushort), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 274)]
        Photo_Orientation = 539,

        /// <summary>System.Photo.OrientationText</summary>
        [DEVPROPKEY("System.Photo.OrientationText", typeof(string), "{A9EA193C-C511-498A-A06B-58E2776DCC28}", 100)]
        Photo_OrientationText = 540,

        /// <summary>System.Photo.PeopleNames</summary>
        [DEVPROPKEY("System.Photo.PeopleNames", typeof(string[]), "{E8309B6E-084C-49B4-B1FC-90A80331B638}", 100)]
        Photo_PeopleNames = 541,

        /// <summary>System.Photo.PhotometricInterpretation</summary>
        [DEVPROPKEY("System.Photo.PhotometricInterpretation", typeof(ushort), "{341796F1-1DF9-4B1C-A564-91BDEFA43877}", 100)]
        Photo_PhotometricInterpretation = 542,

        /// <summary>System.Photo.PhotometricInterpretationText</summary>
        [DEVPROPKEY("System.Photo.PhotometricInterpretationText", typeof(string), "{821437D6-9EAB-4765-A589-3B1CBBD22A61}", 100)]
        Photo_PhotometricInterpretationText = 543,

        /// <summary>System.Photo.ProgramMode</summary>
        [DEVPROPKEY("System.Photo.ProgramMode", typeof(uint), "{6D217F6D-3F6A-4825-B470-5F03CA2FBE9B}", 100)]
        Photo_ProgramMode = 544,

        /// <summary>System.Photo.ProgramModeText</summary>
        [DEVPROPKEY("System.Photo.ProgramModeText", typeof(string), "{7FE3AA27-2648-42F3-89B0-454E5CB150C3}", 100)]
        Photo_ProgramModeText = 545,

        /// <summary>System.Photo.RelatedSoundFile</summary>
        [DEVPROPKEY("System.Photo.RelatedSoundFile", typeof(string), "{318A6B45-087F-4DC2-B8CC-05359551FC9E}", 100)]
        Photo_RelatedSoundFile = 546,

        /// <summary>System.Photo.Saturation</summary>
        [DEVPROPKEY("System.Photo.Saturation", typeof(uint), "{49237325-A95A-4F67-B211-816B2D45D2E0}", 100)]
        Photo_Saturation = 547,

        /// <summary>System.Photo.SaturationText</summary>
        [DEVPROPKEY("System.Photo.SaturationText", typeof(string), "{61478C08-B600-4A84-BBE4-E99C45F0A072}", 100)]
        Photo_SaturationText = 548,

        /// <summary>System.Photo.Sharpness</summary>
        [DEVPROPKEY("System.Photo.Sharpness", typeof(uint), "{FC6976DB-8349-4970-AE97-B3C5316A08F0}", 100)]
        Photo_Sharpness = 549,

        /// <summary>System.Photo.SharpnessText</summary>
        [DEVPROPKEY("System.Photo.SharpnessText", typeof(string), "{51EC3F47-DD50-421D-8769-334F50424B1E}", 100)]
        Photo_SharpnessText = 550,

        /// <summary>System.Photo.ShutterSpeed</summary>
        [DEVPROPKEY("System.Photo.ShutterSpeed", typeof(double), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 37377)]
        Photo_ShutterSpeed = 551,

        /// <summary>System.Photo.ShutterSpeedDenominator</summary>
        [DEVPROPKEY("System.Photo.ShutterSpeedDenominator", typeof(int), "{E13D8975-81C7-4948-AE3F-37CAE11E8FF7}", 100)]
        Photo_ShutterSpeedDenominator = 552,

        /// <summary>System.Photo.ShutterSpeedNumerator</summary>
        [DEVPROPKEY("System.Photo.ShutterSpeedNumerator", typeof(int), "{16EA4042-D6F4-4BCA-8349-7C78D30FB333}", 100)]
        Photo_ShutterSpeedNumerator = 553,

        /// <summary>System.Photo.SubjectDistance</summary>
        [DEVPROPKEY("System.Photo.SubjectDistance", typeof(double), DEVPROPKEY_FORMAT.FMTID_ImageProperties, 37382)]
        Photo_SubjectDistance = 554,

        /// <summary>System.Photo.SubjectDistanceDenominator</summary>
        [DEVPROPKEY("System.Photo.SubjectDistanceDenominator", typeof(uint), "{0C840A88-B043-466D-9766-D4B26DA3FA77}", 100)]
        Photo_SubjectDistanceDenominator = 555,

        /// <summary>System.Photo.SubjectDistanceNumerator</summary>
        [DEVPROPKEY("System.Photo.SubjectDistanceNumerator", typeof(uint), "{8AF4961C-F526-43E5-AA81-DB768219178D}", 100)]
        Photo_SubjectDistanceNumerator = 556,

        /// <summary>System.Photo.TagViewAggregate</summary>
        [DEVPROPKEY("System.Photo.TagViewAggregate", typeof(string[]), "{B812F15D-C2D8-4BBF-BACD-79744346113F}", 100)]
        Photo_TagViewAggregate = 557,

        /// <summary>System.Photo.TranscodedForSync</summary>
        [DEVPROPKEY("System.Photo.TranscodedForSync", typeof(bool), "{9A8EBB75-6458-4E82-BACB-35C0095B03BB}", 100)]
        Photo_TranscodedForSync = 558,

        /// <summary>System.Photo.WhiteBalance</summary>
        [DEVPROPKEY("System.Photo.WhiteBalance", typeof(uint), "{EE3D3D8A-5381-4CFA-B13B-AAF66B5F4EC9}", 100)]
        Photo_WhiteBalance = 559,

        /// <summary>System.Photo.WhiteBalanceText</summary>
        [DEVPROPKEY("System.Photo.WhiteBalanceText", typeof(string), "{6336B95E-C7A7-426D-86FD-7AE3D39C84B4}", 100)]
        Photo_WhiteBalanceText = 560,

        /// <summary>System.PropGroup.Advanced</summary>
        [DEVPROPKEY("System.PropGroup.Advanced", null, "{900A403B-097B-4B95-8AE2-071FDAEEB118}", 100)]
        PropGroup_Advanced = 561,

        /// <summary>System.PropGroup.Audio</summary>
        [DEVPROPKEY("System.PropGroup.Audio", null, "{2804D469-788F-48AA-8570-71B9C187E138}", 100)]
        PropGroup_Audio = 562,

        /// <summary>System.PropGroup.Calendar</summary>
        [DEVPROPKEY("System.PropGroup.Calendar", null, "{9973D2B5-BFD8-438A-BA94-5349B293181A}", 100)]
        PropGroup_Calendar = 563,

        /// <summary>System.PropGroup.Camera</summary>
        [DEVPROPKEY("System.PropGroup.Camera", null, "{DE00DE32-547E-4981-AD4B-542F2E9007D8}", 100)]
        PropGroup_Camera = 564,

        /// <summary>System.PropGroup.Contact</summary>
        [DEVPROPKEY("System.PropGroup.Contact", null, "{DF975FD3-250A-4004-858F-34E29A3E37AA}", 100)]
        PropGroup_Contact = 565,

        /// <summary>System.PropGroup.Content</summary>
        [DEVPROPKEY("System.PropGroup.Content", null, "{D0DAB0BA-368A-4050-A882-6C010FD19A4F}", 100)]
        PropGroup_Content = 566,

        /// <summary>System.PropGroup.Description</summary>
        [DEVPROPKEY("System.PropGroup.Description", null, "{8969B275-9475-4E00-A887-FF93B8B41E44}", 100)]
        PropGroup_Description = 567,

        /// <summary>System.PropGroup.FileSystem</summary>
        [DEVPROPKEY("System.PropGroup.FileSystem", null, "{E3A7D2C1-80FC-4B40-8F34-30EA111BDC2E}", 100)]
        PropGroup_FileSystem = 568,

        /// <summary>System.PropGroup.General</summary>
        [DEVPROPKEY("System.PropGroup.General", null, "{CC301630-B192-4C22-B372-9F4C6D338E07}", 100)]
        PropGroup_General = 569,

        /// <summary>System.PropGroup.GPS</summary>
        [DEVPROPKEY("System.PropGroup.GPS", null, "{F3713ADA-90E3-4E11-AAE5-FDC17685B9BE}", 100)]
        PropGroup_GPS = 570,

        /// <summary>System.PropGroup.Image</summary>
        [DEVPROPKEY("System.PropGroup.Image", null, "{E3690A87-0FA8-4A2A-9A9F-FCE8827055AC}", 100)]
        PropGroup_Image = 571,

        /// <summary>System.PropGroup.Media</summary>
        [DEVPROPKEY("System.PropGroup.Media", null, "{61872CF7-6B5E-4B4B-AC2D-59DA84459248}", 100)]
        PropGroup_Media = 572,

        /// <summary>System.PropGroup.MediaAdvanced</summary>
        [DEVPROPKEY("System.PropGroup.MediaAdvanced", null, "{8859A284-DE7E-4642-99BA-D431D044B1EC}", 100)]
        PropGroup_MediaAdvanced = 573,

        /// <summary>System.PropGroup.Message</summary>
        [DEVPROPKEY("System.PropGroup.Message", null, "{7FD7259D-16B4-4135-9F97-7C96ECD2FA9E}", 100)]
        PropGroup_Message = 574,

        /// <summary>System.PropGroup.Music</summary>
        [DEVPROPKEY("System.PropGroup.Music", null, "{68DD6094-7216-40F1-A029-43FE7127043F}", 100)]
        PropGroup_Music = 575,

        /// <summary>System.PropGroup.Origin</summary>
        [DEVPROPKEY("System.PropGroup.Origin", null, "{2598D2FB-5569-4367-95DF-5CD3A177E1A5}", 100)]
        PropGroup_Origin = 576,

        /// <summary>System.PropGroup.PhotoAdvanced</summary>
        [DEVPROPKEY("System.PropGroup.PhotoAdvanced", null, "{0CB2BF5A-9EE7-4A86-8222-F01E07FDADAF}", 100)]
        PropGroup_PhotoAdvanced = 577,

        /// <summary>System.PropGroup.RecordedTV</summary>
        [DEVPROPKEY("System.PropGroup.RecordedTV", null, "{E7B33238-6584-4170-A5C0-AC25EFD9DA56}", 100)]
        PropGroup_RecordedTV = 578,

        /// <summary>System.PropGroup.Video</summary>
        [DEVPROPKEY("System.PropGroup.Video", null, "{BEBE0920-7671-4C54-A3EB-49FDDFC191EE}", 100)]
        PropGroup_Video = 579,

        /// <summary>System.InfoTipText</summary>
        [DEVPROPKEY("System.InfoTipText", typeof(string), "{C9944A21-A406-48FE-8225-AEC7E24C211B}", 17)]
        InfoTipText = 580,

        /// <summary>System.PropList.ConflictPrompt</summary>
        [DEVPROPKEY("System.PropList.ConflictPrompt", typeof(string), "{C9944A21-A406-48FE-8225-AEC7E24C211B}", 11)]
        PropList_ConflictPrompt = 581,

        /// <summary>System.PropList.ContentViewModeForBrowse</summary>
        [DEVPROPKEY("System.PropList.ContentViewModeForBrowse", typeof(string), "{C9944A21-A406-48FE-8225-AEC7E24C211B}", 13)]
        PropList_ContentViewModeForBrowse = 582,

        /// <summary>System.PropList.ContentViewModeForSearch</summary>
        [DEVPROPKEY("System.PropList.ContentViewModeForSearch", typeof(string), "{C9944A21-A406-48FE-8225-AEC7E24C211B}", 14)]
        PropList_ContentViewModeForSearch = 583,

        /// <summary>System.PropList.ExtendedTileInfo</summary>
        [DEVPROPKEY("System.PropList.ExtendedTileInfo", typeof(string), "{C9944A21-A406-48FE-8225-AEC7E24C211B}", 9)]
        PropList_ExtendedTileInfo = 584,

        /// <summary>System.PropList.FileOperationPrompt</summary>
        [DEVPROPKEY("System.PropList.FileOperationPrompt", typeof(string), "{C9944A21-A406-48FE-8225-AEC7E24C211B}", 10)]
        PropList_FileOperationPrompt = 585,

        /// <summary>System.PropList.FullDetails</summary>
        [DEVPROPKEY("System.PropList.FullDetails", typeof(string), "{C9944A21-A406-48FE-8225-AEC7E24C211B}", 2)]
        PropList_FullDetails = 586,

        /// <summary>System.PropList.InfoTip</summary>
        [DEVPROPKEY("System.PropList.InfoTip", typeof(string), "{C9944A21-A406-48FE-8225-AEC7E24C211B}", 4)]
        PropList_InfoTip = 587,

        /// <summary>System.PropList.NonPersonal</summary>
        [DEVPROPKEY("System.PropList.NonPersonal", typeof(string), "{49D1091F-082E-493F-B23F-D2308AA9668C}", 100)]
        PropList_NonPersonal = 588,

        /// <summary>System.PropList.PreviewDetails</summary>
        [DEVPROPKEY("System.PropList.PreviewDetails", typeof(string), "{C9944A21-A406-48FE-8225-AEC7E24C211B}", 8)]
        PropList_PreviewDetails = 589,

        /// <summary>System.PropList.PreviewTitle</summary>
        [DEVPROPKEY("System.PropList.PreviewTitle", typeof(string), "{C9944A21-A406-48FE-8225-AEC7E24C211B}", 6)]
        PropList_PreviewTitle = 590,

        /// <summary>System.PropList.QuickTip</summary>
        [DEVPROPKEY("System.PropList.QuickTip", typeof(string), "{C9944A21-A406-48FE-8225-AEC7E24C211B}", 5)]
        PropList_QuickTip = 591,

        /// <summary>System.PropList.TileInfo</summary>
        [DEVPROPKEY("System.PropList.TileInfo", typeof(string), "{C9944A21-A406-48FE-8225-AEC7E24C211B}", 3)]
        PropList_TileInfo = 592,

        /// <summary>System.PropList.XPDetailsPanel</summary>
        [DEVPROPKEY("System.PropList.XPDetailsPanel", typeof(string), DEVPROPKEY_FORMAT.FMTID_WebView, 0)]
        PropList_XPDetailsPanel = 593,

        /// <summary>System.RecordedTV.ChannelNumber</summary>
        [DEVPROPKEY("System.RecordedTV.ChannelNumber", typeof(uint), "{6D748DE2-8D38-4CC3-AC60-F009B057C557}", 7)]
        RecordedTV_ChannelNumber = 594,

        /// <summary>System.RecordedTV.Credits</summary>
        [DEVPROPKEY("System.RecordedTV.Credits", typeof(string), "{6D748DE2-8D38-4CC3-AC60-F009B057C557}", 4)]
        RecordedTV_Credits = 595,

        /// <summary>System.RecordedTV.DateContentExpires</summary>
        [DEVPROPKEY("System.RecordedTV.DateContentExpires", typeof(DateTime), "{6D748DE2-8D38-4CC3-AC60-F009B057C557}", 15)]
        RecordedTV_DateContentExpires = 596,

        /// <summary>System.RecordedTV.EpisodeName</summary>
        [DEVPROPKEY("System.RecordedTV.EpisodeName", typeof(string), "{6D748DE2-8D38-4CC3-AC60-F009B057C557}", 2)]
        RecordedTV_EpisodeName = 597,

        /// <summary>System.RecordedTV.IsATSCContent</summary>
        [DEVPROPKEY("System.RecordedTV.IsATSCContent", typeof(bool), "{6D748DE2-8D38-4CC3-AC60-F009B057C557}", 16)]
        RecordedTV_IsATSCContent = 598,

        /// <summary>System.RecordedTV.IsClosedCaptioningAvailable</summary>
        [DEVPROPKEY("System.RecordedTV.IsClosedCaptioningAvailable", typeof(bool), "{6D748DE2-8D38-4CC3-AC60-F009B057C557}", 12)]
        RecordedTV_IsClosedCaptioningAvailable = 599,

        /// <summary>System.RecordedTV.IsDTVContent</summary>
        [DEVPROPKEY("System.RecordedTV.IsDTVContent", typeof(bool), "{6D748DE2-8D38-4CC3-AC60-F009B057C557}", 17)]
        RecordedTV_IsDTVContent = 600,

        /// <summary>System.RecordedTV.IsHDContent</summary>
        [DEVPROPKEY("System.RecordedTV.IsHDContent", typeof(bool), "{6D748DE2-8D38-4CC3-AC60-F009B057C557}", 18)]
        RecordedTV_IsHDContent = 601,

        /// <summary>System.RecordedTV.IsRepeatBroadcast</summary>
        [DEVPROPKEY("System.RecordedTV.IsRepeatBroadcast", typeof(bool), "{6D748DE2-8D38-4CC3-AC60-F009B057C557}", 13)]
        RecordedTV_IsRepeatBroadcast = 602,

        /// <summary>System.RecordedTV.IsSAP</summary>
        [DEVPROPKEY("System.RecordedTV.IsSAP", typeof(bool), "{6D748DE2-8D38-4CC3-AC60-F009B057C557}", 14)]
        RecordedTV_IsSAP = 603,

        /// <summary>System.RecordedTV.NetworkAffiliation</summary>
        [DEVPROPKEY("System.RecordedTV.NetworkAffiliation", typeof(string), "{2C53C813-FB63-4E22-A1AB-0B331CA1E273}", 100)]
        RecordedTV_NetworkAffiliation = 604,

        /// <summary>System.RecordedTV.OriginalBroadcastDate</summary>
        [DEVPROPKEY("System.RecordedTV.OriginalBroadcastDate", typeof(DateTime), "{4684FE97-8765-4842-9C13-F006447B178C}", 100)]
        RecordedTV_OriginalBroadcastDate = 605,

        /// <summary>System.RecordedTV.ProgramDescription</summary>
        [DEVPROPKEY("System.RecordedTV.ProgramDescription", typeof(string), "{6D748DE2-8D38-4CC3-AC60-F009B057C557}", 3)]
        RecordedTV_ProgramDescription = 606,

        /// <summary>System.RecordedTV.RecordingTime</summary>
        [DEVPROPKEY("System.RecordedTV.RecordingTime", typeof(DateTime), "{A5477F61-7A82-4ECA-9DDE-98B69B2479B3}", 100)]
        RecordedTV_RecordingTime = 607,

        /// <summary>System.RecordedTV.StationCallSign</summary>
        [DEVPROPKEY("System.RecordedTV.StationCallSign", typeof(string), "{6D748DE2-8D38-4CC3-AC60-F009B057C557}", 5)]
        RecordedTV_StationCallSign = 608,

        /// <summary>System.RecordedTV.StationName</summary>
        [DEVPROPKEY("System.RecordedTV.StationName", typeof(string), "{1B5439E7-EBA1-4AF8-BDD7-7AF1D4549493}", 100)]
        RecordedTV_StationName = 609,

        /// <summary>System.Search.AutoSummary</summary>
        [DEVPROPKEY("System.Search.AutoSummary", typeof(string), "{560C36C0-503A-11CF-BAA1-00004C752A9A}", 2)]
        Search_AutoSummary = 610,

        /// <summary>System.Search.ContainerHash</summary>
        [DEVPROPKEY("System.Search.ContainerHash", typeof(string), "{BCEEE283-35DF-4D53-826A-F36A3EEFC6BE}", 100)]
        Search_ContainerHash = 611,

        /// <summary>System.Search.Contents</summary>
        [DEVPROPKEY("System.Search.Contents", typeof(string), DEVPROPKEY_FORMAT.FMTID_Storage, 19)]
        Search_Contents = 612,

        /// <summary>System.Search.EntryID</summary>
        [DEVPROPKEY("System.Search.EntryID", typeof(int), DEVPROPKEY_FORMAT.FMTID_Query, 5)]
        Search_EntryID = 613,

        /// <summary>System.Search.ExtendedProperties</summary>
        [DEVPROPKEY("System.Search.ExtendedProperties", typeof(BLOB), "{7B03B546-FA4F-4A52-A2FE-03D5311E5865}", 100)]
        Search_ExtendedProperties = 614,

        /// <summary>System.Search.GatherTime</summary>
        [DEVPROPKEY("System.Search.GatherTime", typeof(DateTime), "{0B63E350-9CCC-11D0-BCDB-00805FCCCE04}", 8)]
        Search_GatherTime = 615,

        /// <summary>System.Search.HitCount</summary>
        [DEVPROPKEY("System.Search.HitCount", typeof(int), DEVPROPKEY_FORMAT.FMTID_Query, 4)]
        Search_HitCount = 616,

        /// <summary>System.Search.IsClosedDirectory</summary>
        [DEVPROPKEY("System.Search.IsClosedDirectory", typeof(bool), "{0B63E343-9CCC-11D0-BCDB-00805FCCCE04}", 23)]
        Search_IsClosedDirectory = 617,

        /// <summary>System.Search.IsFullyContained</summary>
        [DEVPROPKEY("System.Search.IsFullyContained", typeof(bool), "{0B63E343-9CCC-11D0-BCDB-00805FCCCE04}", 24)]
        Search_IsFullyContained = 618,

        /// <summary>System.Search.QueryFocusedSummary</summary>
        [DEVPROPKEY("System.Search.QueryFocusedSummary", typeof(string), "{560C36C0-503A-11CF-BAA1-00004C752A9A}", 3)]
        Search_QueryFocusedSummary = 619,

        /// <summary>System.Search.QueryFocusedSummaryWithFallback</summary>
        [DEVPROPKEY("System.Search.QueryFocusedSummaryWithFallback", typeof(string), "{560C36C0-503A-11CF-BAA1-00004C752A9A}", 4)]
        Search_QueryFocusedSummaryWithFallback = 620,

        /// <summary>System.Search.Rank</summary>
        [DEVPROPKEY("System.Search.Rank", typeof(int), DEVPROPKEY_FORMAT.FMTID_Query, 3)]
        Search_Rank = 621,

        /// <summary>System.Search.Store</summary>
        [DEVPROPKEY("System.Search.Store", typeof(string), "{A06992B3-8CAF-4ED7-A547-B259E32AC9FC}", 100)]
        Search_Store = 622,

        /// <summary>System.Search.UrlToIndex</summary>
        [DEVPROPKEY("System.Search.UrlToIndex", typeof(string), "{0B63E343-9CCC-11D0-BCDB-00805FCCCE04}", 2)]
        Search_UrlToIndex = 623,

        /// <summary>System.Search.UrlToIndexWithModificationTime</summary>
        [DEVPROPKEY("System.Search.UrlToIndexWithModificationTime", typeof(object[]), "{0B63E343-9CCC-11D0-BCDB-00805FCCCE04}", 12)]
        Search_UrlToIndexWithModificationTime = 624,

        /// <summary>System.DescriptionID</summary>
        [DEVPROPKEY("System.DescriptionID", typeof(byte[]), DEVPROPKEY_FORMAT.FMTID_ShellDetails, 2)]
        DescriptionID = 625,

        /// <summary>System.InternalName</summary>
        [DEVPROPKEY("System.InternalName", typeof(string), DEVPROPKEY_FORMAT.PSFMTID_VERSION, 5)]
        InternalName = 626,

        /// <summary>System.Link.TargetSFGAOFlagsStrings</summary>
        [DEVPROPKEY("System.Link.TargetSFGAOFlagsStrings", typeof(string[]), "{D6942081-D53B-443D-AD47-5E059D9CD27A}", 3)]
        Link_TargetSFGAOFlagsStrings = 627,

        /// <summary>System.Link.TargetUrl</summary>
        [DEVPROPKEY("System.Link.TargetUrl", typeof(string), "{5CBF2787-48CF-4208-B90E-EE5E5D420294}", 2)]
        Link_TargetUrl = 628,

        /// <summary>System.NamespaceCLSID</summary>
        [DEVPROPKEY("System.NamespaceCLSID", typeof(Guid), DEVPROPKEY_FORMAT.FMTID_ShellDetails, 6)]
        NamespaceCLSID = 629,

        /// <summary>System.Shell.SFGAOFlagsStrings</summary>
        [DEVPROPKEY("System.Shell.SFGAOFlagsStrings", typeof(string[]), "{D6942081-D53B-443D-AD47-5E059D9CD27A}", 2)]
        Shell_SFGAOFlagsStrings = 630,

        /// <summary>System.AppUserModel.ExcludeFromShowInNewInstall</summary>
        [DEVPROPKEY("System.AppUserModel.ExcludeFromShowInNewInstall", typeof(bool), "{9F4C2855-9F79-4B39-A8D0-E1D42DE1D5F3}", 8)]
        AppUserModel_ExcludeFromShowInNewInstall = 631,

        /// <summary>System.AppUserModel.ID</summary>
        [DEVPROPKEY("System.AppUserModel.ID", typeof(string), "{9F4C2855-9F79-4B39-A8D0-E1D42DE1D5F3}", 5)]
        AppUserModel_ID = 632,

        /// <summary>System.AppUserModel.IsDestListSeparator</summary>
        [DEVPROPKEY("System.AppUserModel.IsDestListSeparator", typeof(bool), "{9F4C2855-9F79-4B39-A8D0-E1D42DE1D5F3}", 6)]
        AppUserModel_IsDestListSeparator = 633,

        /// <summary>System.AppUserModel.PreventPinning</summary>
        [DEVPROPKEY("System.AppUserModel.PreventPinning", typeof(bool), "{9F4C2855-9F79-4B39-A8D0-E1D42DE1D5F3}", 9)]
        AppUserModel_PreventPinning = 634,

        /// <summary>System.AppUserModel.RelaunchCommand</summary>
        [DEVPROPKEY("System.AppUserModel.RelaunchCommand", typeof(string), "{9F4C2855-9F79-4B39-A8D0-E1D42DE1D5F3}", 2)]
        AppUserModel_RelaunchCommand = 635,

        /// <summary>System.AppUserModel.RelaunchDisplayNameResource</summary>
        [DEVPROPKEY("System.AppUserModel.RelaunchDisplayNameResource", typeof(string), "{9F4C2855-9F79-4B39-A8D0-E1D42DE1D5F3}", 4)]
        AppUserModel_RelaunchDisplayNameResource = 636,

        /// <summary>System.AppUserModel.RelaunchIconResource</summary>
        [DEVPROPKEY("System.AppUserModel.RelaunchIconResource", typeof(string), "{9F4C2855-9F79-4B39-A8D0-E1D42DE1D5F3}", 3)]
        AppUserModel_RelaunchIconResource = 637,

        /// <summary>System.Software.DateLastUsed</summary>
        [DEVPROPKEY("System.Software.DateLastUsed", typeof(DateTime), "{841E4F90-FF59-4D16-8947-E81BBFFAB36D}", 16)]
        Software_DateLastUsed = 638,

        /// <summary>System.Software.ProductName</summary>
        [DEVPROPKEY("System.Software.ProductName", typeof(string), DEVPROPKEY_FORMAT.PSFMTID_VERSION, 7)]
        Software_ProductName = 639,

        /// <summary>System.Sync.Comments</summary>
        [DEVPROPKEY("System.Sync.Comments", typeof(string), "{7BD5533E-AF15-44DB-B8C8-BD6624E1D032}", 13)]
        Sync_Comments = 640,

        /// <summary>System.Sync.ConflictDescription</summary>
        [DEVPROPKEY("System.Sync.ConflictDescription", typeof(string), "{CE50C159-2FB8-41FD-BE68-D3E042E274BC}", 4)]
        Sync_ConflictDescription = 641,

        /// <summary>System.Sync.ConflictFirstLocation</summary>
        [DEVPROPKEY("System.Sync.ConflictFirstLocation", typeof(string), "{CE50C159-2FB8-41FD-BE68-D3E042E274BC}", 6)]
        Sync_ConflictFirstLocation = 642,

        /// <summary>System.Sync.ConflictSecondLocation</summary>
        [DEVPROPKEY("System.Sync.ConflictSecondLocation", typeof(string), "{CE50C159-2FB8-41FD-BE68-D3E042E274BC}", 7)]
        Sync_ConflictSecondLocation = 643,

        /// <summary>System.Sync.HandlerCollectionID</summary>
        [DEVPROPKEY("System.Sync.HandlerCollectionID", typeof(Guid), "{7BD5533E-AF15-44DB-B8C8-BD6624E1D032}", 2)]
        Sync_HandlerCollectionID = 644,

        /// <summary>System.Sync.HandlerID</summary>
        [DEVPROPKEY("System.Sync.HandlerID", typeof(string), "{7BD5533E-AF15-44DB-B8C8-BD6624E1D032}", 3)]
        Sync_HandlerID = 645,

        /// <summary>System.Sync.HandlerName</summary>
        [DEVPROPKEY("System.Sync.HandlerName", typeof(string), "{CE50C159-2FB8-41FD-BE68-D3E042E274BC}", 2)]
        Sync_HandlerName = 646,

        /// <summary>System.Sync.HandlerType</summary>
        [DEVPROPKEY("System.Sync.HandlerType", typeof(uint), "{7BD5533E-AF15-44DB-B8C8-BD6624E1D032}", 8)]
        Sync_HandlerType = 647,

        /// <summary>System.Sync.HandlerTypeLabel</summary>
        [DEVPROPKEY("System.Sync.HandlerTypeLabel", typeof(string), "{7BD5533E-AF15-44DB-B8C8-BD6624E1D032}", 9)]
        Sync_HandlerTypeLabel = 648,

        /// <summary>System.Sync.ItemID</summary>
        [DEVPROPKEY("System.Sync.ItemID", typeof(string), "{7BD5533E-AF15-44DB-B8C8-BD6624E1D032}", 6)]
        Sync_ItemID = 649,

        /// <summary>System.Sync.ItemName</summary>
        [DEVPROPKEY("System.Sync.ItemName", typeof(string), "{CE50C159-2FB8-41FD-BE68-D3E042E274BC}", 3)]
        Sync_ItemName = 650,

        /// <summary>System.Sync.ProgressPercentage</summary>
        [DEVPROPKEY("System.Sync.ProgressPercentage", typeof(uint), "{7BD5533E-AF15-44DB-B8C8-BD6624E1D032}", 23)]
        Sync_ProgressPercentage = 651,

        /// <summary>System.Sync.State</summary>
        [DEVPROPKEY("System.Sync.State", typeof(uint), "{7BD5533E-AF15-44DB-B8C8-BD6624E1D032}", 24)]
        Sync_State = 652,

        /// <summary>System.Sync.Status</summary>
        [DEVPROPKEY("System.Sync.Status", typeof(string), "{7BD5533E-AF15-44DB-B8C8-BD6624E1D032}", 10)]
        Sync_Status = 653,

        /// <summary>System.Task.BillingInformation</summary>
        [DEVPROPKEY("System.Task.BillingInformation", typeof(string), "{D37D52C6-261C-4303-82B3-08B926AC6F12}", 100)]
        Task_BillingInformation = 654,

        /// <summary>System.Task.CompletionStatus</summary>
        [DEVPROPKEY("System.Task.CompletionStatus", typeof(string), "{084D8A0A-E6D5-40DE-BF1F-C8820E7C877C}", 100)]
        Task_CompletionStatus = 655,

        /// <summary>System.Task.Owner</summary>
        [DEVPROPKEY("System.Task.Owner", typeof(string), "{08C7CC5F-60F2-4494-AD75-55E3E0B5ADD0}", 100)]
        Task_Owner = 656,

        /// <summary>System.Video.Compression</summary>
        [DEVPROPKEY("System.Video.Compression", typeof(string), DEVPROPKEY_FORMAT.FMTID_VideoSummaryInformation, 10)]
        Video_Compression = 657,

        /// <summary>System.Video.Director</summary>
        [DEVPROPKEY("System.Video.Director", typeof(string[]), DEVPROPKEY_FORMAT.PSGUID_MEDIAFILESUMMARYINFORMATION, 20)]
        Video_Director = 658,

        /// <summary>System.Video.EncodingBitrate</summary>
        [DEVPROPKEY("System.Video.EncodingBitrate", typeof(uint), DEVPROPKEY_FORMAT.FMTID_VideoSummaryInformation, 8)]
        Video_EncodingBitrate = 659,

        /// <summary>System.Video.FourCC</summary>
        [DEVPROPKEY("System.Video.FourCC", typeof(uint), DEVPROPKEY_FORMAT.FMTID_VideoSummaryInformation, 44)]
        Video_FourCC = 660,

        /// <summary>System.Video.FrameHeight</summary>
        [DEVPROPKEY("System.Video.FrameHeight", typeof(uint), DEVPROPKEY_FORMAT.FMTID_VideoSummaryInformation, 4)]
        Video_FrameHeight = 661,

        /// <summary>System.Video.FrameRate</summary>
        [DEVPROPKEY("System.Video.FrameRate", typeof(uint), DEVPROPKEY_FORMAT.FMTID_VideoSummaryInformation, 6)]
        Video_FrameRate = 662,

        /// <summary>System.Video.FrameWidth</summary>
        [DEVPROPKEY("System.Video.FrameWidth", typeof(uint), DEVPROPKEY_FORMAT.FMTID_VideoSummaryInformation, 3)]
        Video_FrameWidth = 663,

        /// <summary>System.Video.HorizontalAspectRatio</summary>
        [DEVPROPKEY("System.Video.HorizontalAspectRatio", typeof(uint), DEVPROPKEY_FORMAT.FMTID_VideoSummaryInformation, 42)]
        Video_HorizontalAspectRatio = 664,

        /// <summary>System.Video.SampleSize</summary>
        [DEVPROPKEY("System.Video.SampleSize", typeof(uint), DEVPROPKEY_FORMAT.FMTID_VideoSummaryInformation, 9)]
        Video_SampleSize = 665,

        /// <summary>System.Video.StreamName</summary>
        [DEVPROPKEY("System.Video.StreamName", typeof(string), DEVPROPKEY_FORMAT.FMTID_VideoSummaryInformation, 2)]
        Video_StreamName = 666,

        /// <summary>System.Video.StreamNumber</summary>
        [DEVPROPKEY("System.Video.StreamNumber", typeof(ushort), DEVPROPKEY_FORMAT.FMTID_VideoSummaryInformation, 11)]
        Video_StreamNumber = 667,

        /// <summary>System.Video.TotalBitrate</summary>
        [DEVPROPKEY("System.Video.TotalBitrate", typeof(uint), DEVPROPKEY_FORMAT.FMTID_VideoSummaryInformation, 43)]
        Video_TotalBitrate = 668,

        /// <summary>System.Video.TranscodedForSync</summary>
        [DEVPROPKEY("System.Video.TranscodedForSync", typeof(bool), DEVPROPKEY_FORMAT.FMTID_VideoSummaryInformation, 46)]
        Video_TranscodedForSync = 669,

        /// <summary>System.Video.VerticalAspectRatio</summary>
        [DEVPROPKEY("System.Video.VerticalAspectRatio", typeof(uint), DEVPROPKEY_FORMAT.FMTID_VideoSummaryInformation, 45)]
        Video_VerticalAspectRatio = 670,

        /// <summary>System.Volume.FileSystem</summary>
        [DEVPROPKEY("System.Volume.FileSystem", typeof(string), DEVPROPKEY_FORMAT.FMTID_Volume, 4)]
        Volume_FileSystem = 671,

        /// <summary>System.Volume.IsMappedDrive</summary>
        [DEVPROPKEY("System.Volume.IsMappedDrive", typeof(bool), "{149C0B69-2C2D-48FC-808F-D318D78C4636}", 2)]
        Volume_IsMappedDrive = 672,

        /// <summary>System.Volume.IsRoot</summary>
        [DEVPROPKEY("System.Volume.IsRoot", typeof(bool), DEVPROPKEY_FORMAT.FMTID_Volume, 10)]
        Volume_IsRoot = 673,

        /// <summary>DEVPKEY_Storage_Portable</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.FMTID_Storage, 10)]
        NAME = 674,

        /// <summary>DEVPKEY_Device_DeviceDesc</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 2)]
        Device_DeviceDesc = 675,

        /// <summary>DEVPKEY_Device_HardwareIds</summary>
        [DEVPROPKEY(null, typeof(string[]), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 3)]
        Device_HardwareIds = 676,

        /// <summary>DEVPKEY_Device_CompatibleIds</summary>
        [DEVPROPKEY(null, typeof(string[]), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 4)]
        Device_CompatibleIds = 677,

        /// <summary>DEVPKEY_Device_Service</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 6)]
        Device_Service = 678,

        /// <summary>DEVPKEY_Device_Class</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 9)]
        Device_Class = 679,

        /// <summary>DEVPKEY_Device_ClassGuid</summary>
        [DEVPROPKEY(null, typeof(Guid), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 10)]
        Device_ClassGuid = 680,

        /// <summary>DEVPKEY_Device_Driver</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 11)]
        Device_Driver = 681,

        /// <summary>DEVPKEY_Device_ConfigFlags</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 12)]
        Device_ConfigFlags = 682,

        /// <summary>DEVPKEY_Device_Manufacturer</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 13)]
        Device_Manufacturer = 683,

        /// <summary>DEVPKEY_Device_FriendlyName</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 14)]
        Device_FriendlyName = 684,

        /// <summary>DEVPKEY_Device_LocationInfo</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 15)]
        Device_LocationInfo = 685,

        /// <summary>DEVPKEY_Device_PDOName</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 16)]
        Device_PDOName = 686,

        /// <summary>DEVPKEY_Device_Capabilities</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 17)]
        Device_Capabilities = 687,

        /// <summary>DEVPKEY_Device_UINumber</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 18)]
        Device_UINumber = 688,

        /// <summary>DEVPKEY_Device_UpperFilters</summary>
        [DEVPROPKEY(null, typeof(string[]), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 19)]
        Device_UpperFilters = 689,

        /// <summary>DEVPKEY_Device_LowerFilters</summary>
        [DEVPROPKEY(null, typeof(string[]), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 20)]
        Device_LowerFilters = 690,

        /// <summary>DEVPKEY_Device_BusTypeGuid</summary>
        [DEVPROPKEY(null, typeof(Guid), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 21)]
        Device_BusTypeGuid = 691,

        /// <summary>DEVPKEY_Device_LegacyBusType</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 22)]
        Device_LegacyBusType = 692,

        /// <summary>DEVPKEY_Device_BusNumber</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 23)]
        Device_BusNumber = 693,

        /// <summary>DEVPKEY_Device_EnumeratorName</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 24)]
        Device_EnumeratorName = 694,

        /// <summary>DEVPKEY_Device_Security</summary>
        [DEVPROPKEY(null, typeof(byte[]), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 25)]
        Device_Security = 695,

        /// <summary>DEVPKEY_Device_SecuritySDS</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 26)]
        Device_SecuritySDS = 696,

        /// <summary>DEVPKEY_Device_DevType</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 27)]
        Device_DevType = 697,

        /// <summary>DEVPKEY_Device_Exclusive</summary>
        [DEVPROPKEY(null, typeof(bool), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 28)]
        Device_Exclusive = 698,

        /// <summary>DEVPKEY_Device_Characteristics</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 29)]
        Device_Characteristics = 699,

        /// <summary>DEVPKEY_Device_Address</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 30)]
        Device_Address = 700,

        /// <summary>DEVPKEY_Device_UINumberDescFormat</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 31)]
        Device_UINumberDescFormat = 701,

        /// <summary>DEVPKEY_Device_PowerData</summary>
        [DEVPROPKEY(null, typeof(byte[]), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 32)]
        Device_PowerData = 702,

        /// <summary>DEVPKEY_Device_RemovalPolicy</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 33)]
        Device_RemovalPolicy = 703,

        /// <summary>DEVPKEY_Device_RemovalPolicyDefault</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 34)]
        Device_RemovalPolicyDefault = 704,

        /// <summary>DEVPKEY_Device_RemovalPolicyOverride</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 35)]
        Device_RemovalPolicyOverride = 705,

        /// <summary>DEVPKEY_Device_InstallState</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 36)]
        Device_InstallState = 706,

        /// <summary>DEVPKEY_Device_LocationPaths</summary>
        [DEVPROPKEY(null, typeof(string[]), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 37)]
        Device_LocationPaths = 707,

        /// <summary>DEVPKEY_Device_BaseContainerId</summary>
        [DEVPROPKEY(null, typeof(Guid), DEVPROPKEY_FORMAT.DEVICE_PROPERTY, 38)]
        Device_BaseContainerId = 708,

        /// <summary>DEVPKEY_Device_DevNodeStatus</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.DEVNODE_PROPERTY, 2)]
        Device_DevNodeStatus = 709,

        /// <summary>DEVPKEY_Device_ProblemCode</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.DEVNODE_PROPERTY, 3)]
        Device_ProblemCode = 710,

        /// <summary>DEVPKEY_Device_EjectionRelations</summary>
        [DEVPROPKEY(null, typeof(string[]), DEVPROPKEY_FORMAT.DEVNODE_PROPERTY, 4)]
        Device_EjectionRelations = 711,

        /// <summary>DEVPKEY_Device_RemovalRelations</summary>
        [DEVPROPKEY(null, typeof(string[]), DEVPROPKEY_FORMAT.DEVNODE_PROPERTY, 5)]
        Device_RemovalRelations = 712,

        /// <summary>DEVPKEY_Device_PowerRelations</summary>
        [DEVPROPKEY(null, typeof(string[]), DEVPROPKEY_FORMAT.DEVNODE_PROPERTY, 6)]
        Device_PowerRelations = 713,

        /// <summary>DEVPKEY_Device_BusRelations</summary>
        [DEVPROPKEY(null, typeof(string[]), DEVPROPKEY_FORMAT.DEVNODE_PROPERTY, 7)]
        Device_BusRelations = 714,

        /// <summary>DEVPKEY_Device_Parent</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DEVNODE_PROPERTY, 8)]
        Device_Parent = 715,

        /// <summary>DEVPKEY_Device_Children</summary>
        [DEVPROPKEY(null, typeof(string[]), DEVPROPKEY_FORMAT.DEVNODE_PROPERTY, 9)]
        Device_Children = 716,

        /// <summary>DEVPKEY_Device_Siblings</summary>
        [DEVPROPKEY(null, typeof(string[]), DEVPROPKEY_FORMAT.DEVNODE_PROPERTY, 10)]
        Device_Siblings = 717,

        /// <summary>DEVPKEY_Device_TransportRelations</summary>
        [DEVPROPKEY(null, typeof(string[]), DEVPROPKEY_FORMAT.DEVNODE_PROPERTY, 11)]
        Device_TransportRelations = 718,

        /// <summary>DEVPKEY_Device_Reported</summary>
        [DEVPROPKEY(null, typeof(bool), DEVPROPKEY_FORMAT.DEVICE_OTHER, 2)]
        Device_Reported = 719,

        /// <summary>DEVPKEY_Device_Legacy</summary>
        [DEVPROPKEY(null, typeof(bool), DEVPROPKEY_FORMAT.DEVICE_OTHER, 3)]
        Device_Legacy = 720,

        /// <summary>DEVPKEY_Device_InstanceId</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DEVICE_DISPLAY, 256)]
        Device_InstanceId = 721,

        /// <summary>DEVPKEY_Device_ContainerId</summary>
        [DEVPROPKEY(null, typeof(Guid), DEVPROPKEY_FORMAT.CONTAINER, 2)]
        Device_ContainerId = 722,

        /// <summary>DEVPKEY_Device_ModelId</summary>
        [DEVPROPKEY(null, typeof(Guid), DEVPROPKEY_FORMAT.EXPERIENCE, 2)]
        Device_ModelId = 723,

        /// <summary>DEVPKEY_Device_FriendlyNameAttributes</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.EXPERIENCE, 3)]
        Device_FriendlyNameAttributes = 724,

        /// <summary>DEVPKEY_Device_ManufacturerAttributes</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.EXPERIENCE, 4)]
        Device_ManufacturerAttributes = 725,

        /// <summary>DEVPKEY_Device_PresenceNotForDevice</summary>
        [DEVPROPKEY(null, typeof(bool), DEVPROPKEY_FORMAT.EXPERIENCE, 5)]
        Device_PresenceNotForDevice = 726,

        /// <summary>DEVPKEY_Numa_Proximity_Domain</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.OTHER, 1)]
        Numa_Proximity_Domain = 727,

        /// <summary>DEVPKEY_Device_DHP_Rebalance_Policy</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.OTHER, 2)]
        Device_DHP_Rebalance_Policy = 728,

        /// <summary>DEVPKEY_Device_Numa_Node</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.OTHER, 3)]
        Device_Numa_Node = 729,

        /// <summary>DEVPKEY_Device_BusReportedDeviceDesc</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.OTHER, 4)]
        Device_BusReportedDeviceDesc = 730,

        /// <summary>DEVPKEY_Device_SessionId</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.ACTIVITIES, 6)]
        Device_SessionId = 731,

        /// <summary>DEVPKEY_Device_InstallDate</summary>
        [DEVPROPKEY(null, typeof(DateTime), DEVPROPKEY_FORMAT.ACTIVITIES, 100)]
        Device_InstallDate = 732,

        /// <summary>DEVPKEY_Device_FirstInstallDate</summary>
        [DEVPROPKEY(null, typeof(DateTime), DEVPROPKEY_FORMAT.ACTIVITIES, 101)]
        Device_FirstInstallDate = 733,

        /// <summary>DEVPKEY_Device_DriverDate</summary>
        [DEVPROPKEY(null, typeof(DateTime), DEVPROPKEY_FORMAT.DRIVER, 2)]
        Device_DriverDate = 734,

        /// <summary>DEVPKEY_Device_DriverVersion</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DRIVER, 3)]
        Device_DriverVersion = 735,

        /// <summary>DEVPKEY_Device_DriverDesc</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DRIVER, 4)]
        Device_DriverDesc = 736,

        /// <summary>DEVPKEY_Device_DriverInfPath</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DRIVER, 5)]
        Device_DriverInfPath = 737,

        /// <summary>DEVPKEY_Device_DriverInfSection</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DRIVER, 6)]
        Device_DriverInfSection = 738,

        /// <summary>DEVPKEY_Device_DriverInfSectionExt</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DRIVER, 7)]
        Device_DriverInfSectionExt = 739,

        /// <summary>DEVPKEY_Device_MatchingDeviceId</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DRIVER, 8)]
        Device_MatchingDeviceId = 740,

        /// <summary>DEVPKEY_Device_DriverProvider</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DRIVER, 9)]
        Device_DriverProvider = 741,

        /// <summary>DEVPKEY_Device_DriverPropPageProvider</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DRIVER, 10)]
        Device_DriverPropPageProvider = 742,

        /// <summary>DEVPKEY_Device_DriverCoInstallers</summary>
        [DEVPROPKEY(null, typeof(string[]), DEVPROPKEY_FORMAT.DRIVER, 11)]
        Device_DriverCoInstallers = 743,

        /// <summary>DEVPKEY_Device_ResourcePickerTags</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DRIVER, 12)]
        Device_ResourcePickerTags = 744,

        /// <summary>DEVPKEY_Device_ResourcePickerExceptions</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.DRIVER, 13)]
        Device_ResourcePickerExceptions = 745,

        /// <summary>DEVPKEY_Device_DriverRank</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.DRIVER, 14)]
        Device_DriverRank = 746,

        /// <summary>DEVPKEY_Device_DriverLogoLevel</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.DRIVER, 15)]
        Device_DriverLogoLevel = 747,

        /// <summary>DEVPKEY_Device_NoConnectSound</summary>
        [DEVPROPKEY(null, typeof(bool), DEVPROPKEY_FORMAT.DRIVER, 17)]
        Device_NoConnectSound = 748,

        /// <summary>DEVPKEY_Device_GenericDriverInstalled</summary>
        [DEVPROPKEY(null, typeof(bool), DEVPROPKEY_FORMAT.DRIVER, 18)]
        Device_GenericDriverInstalled = 749,

        /// <summary>DEVPKEY_Device_AdditionalSoftwareRequested</summary>
        [DEVPROPKEY(null, typeof(object), DEVPROPKEY_FORMAT.DRIVER, 19)]
        Device_AdditionalSoftwareRequested = 750,

        /// <summary>DEVPKEY_Device_SafeRemovalRequired</summary>
        [DEVPROPKEY(null, typeof(bool), DEVPROPKEY_FORMAT.SAFE_REMOVAL, 2)]
        Device_SafeRemovalRequired = 751,

        /// <summary>DEVPKEY_Device_SafeRemovalRequiredOverride</summary>
        [DEVPROPKEY(null, typeof(bool), DEVPROPKEY_FORMAT.SAFE_REMOVAL, 3)]
        Device_SafeRemovalRequiredOverride = 752,

        /// <summary>DEVPKEY_DrvPkg_Model</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.PACKAGE_PROPERTIES, 2)]
        DrvPkg_Model = 753,

        /// <summary>DEVPKEY_DrvPkg_VendorWebSite</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.PACKAGE_PROPERTIES, 3)]
        DrvPkg_VendorWebSite = 754,

        /// <summary>DEVPKEY_DrvPkg_DetailedDescription</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.PACKAGE_PROPERTIES, 4)]
        DrvPkg_DetailedDescription = 755,

        /// <summary>DEVPKEY_DrvPkg_DocumentationLink</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.PACKAGE_PROPERTIES, 5)]
        DrvPkg_DocumentationLink = 756,

        /// <summary>DEVPKEY_DrvPkg_Icon</summary>
        [DEVPROPKEY(null, typeof(string[]), DEVPROPKEY_FORMAT.PACKAGE_PROPERTIES, 6)]
        DrvPkg_Icon = 757,

        /// <summary>DEVPKEY_DrvPkg_BrandingIcon</summary>
        [DEVPROPKEY(null, typeof(string[]), DEVPROPKEY_FORMAT.PACKAGE_PROPERTIES, 7)]
        DrvPkg_BrandingIcon = 758,

        /// <summary>DEVPKEY_DeviceClass_UpperFilters</summary>
        [DEVPROPKEY(null, typeof(string[]), DEVPROPKEY_FORMAT.SETUP_CLASS, 19)]
        DeviceClass_UpperFilters = 759,

        /// <summary>DEVPKEY_DeviceClass_LowerFilters</summary>
        [DEVPROPKEY(null, typeof(string[]), DEVPROPKEY_FORMAT.SETUP_CLASS, 20)]
        DeviceClass_LowerFilters = 760,

        /// <summary>DEVPKEY_DeviceClass_Security</summary>
        [DEVPROPKEY(null, typeof(byte[]), DEVPROPKEY_FORMAT.SETUP_CLASS, 25)]
        DeviceClass_Security = 761,

        /// <summary>DEVPKEY_DeviceClass_SecuritySDS</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.SETUP_CLASS, 26)]
        DeviceClass_SecuritySDS = 762,

        /// <summary>DEVPKEY_DeviceClass_DevType</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.SETUP_CLASS, 27)]
        DeviceClass_DevType = 763,

        /// <summary>DEVPKEY_DeviceClass_Exclusive</summary>
        [DEVPROPKEY(null, typeof(bool), DEVPROPKEY_FORMAT.SETUP_CLASS, 28)]
        DeviceClass_Exclusive = 764,

        /// <summary>DEVPKEY_DeviceClass_Characteristics</summary>
        [DEVPROPKEY(null, typeof(uint), DEVPROPKEY_FORMAT.SETUP_CLASS, 29)]
        DeviceClass_Characteristics = 765,

        /// <summary>DEVPKEY_DeviceClass_Name</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.SETUP_CLASS_PROPERTIES, 2)]
        DeviceClass_Name = 766,

        /// <summary>DEVPKEY_DeviceClass_ClassName</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.SETUP_CLASS_PROPERTIES, 3)]
        DeviceClass_ClassName = 767,

        /// <summary>DEVPKEY_DeviceClass_Icon</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.SETUP_CLASS_PROPERTIES, 4)]
        DeviceClass_Icon = 768,

        /// <summary>DEVPKEY_DeviceClass_ClassInstaller</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.SETUP_CLASS_PROPERTIES, 5)]
        DeviceClass_ClassInstaller = 769,

        /// <summary>DEVPKEY_DeviceClass_PropPageProvider</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.SETUP_CLASS_PROPERTIES, 6)]
        DeviceClass_PropPageProvider = 770,

        /// <summary>DEVPKEY_DeviceClass_NoInstallClass</summary>
        [DEVPROPKEY(null, typeof(bool), DEVPROPKEY_FORMAT.SETUP_CLASS_PROPERTIES, 7)]
        DeviceClass_NoInstallClass = 771,

        /// <summary>DEVPKEY_DeviceClass_NoDisplayClass</summary>
        [DEVPROPKEY(null, typeof(bool), DEVPROPKEY_FORMAT.SETUP_CLASS_PROPERTIES, 8)]
        DeviceClass_NoDisplayClass = 772,

        /// <summary>DEVPKEY_DeviceClass_SilentInstall</summary>
        [DEVPROPKEY(null, typeof(bool), DEVPROPKEY_FORMAT.SETUP_CLASS_PROPERTIES, 9)]
        DeviceClass_SilentInstall = 773,

        /// <summary>DEVPKEY_DeviceClass_NoUseClass</summary>
        [DEVPROPKEY(null, typeof(bool), DEVPROPKEY_FORMAT.SETUP_CLASS_PROPERTIES, 10)]
        DeviceClass_NoUseClass = 774,

        /// <summary>DEVPKEY_DeviceClass_DefaultService</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.SETUP_CLASS_PROPERTIES, 11)]
        DeviceClass_DefaultService = 775,

        /// <summary>DEVPKEY_DeviceClass_IconPath</summary>
        [DEVPROPKEY(null, typeof(string[]), DEVPROPKEY_FORMAT.SETUP_CLASS_PROPERTIES, 12)]
        DeviceClass_IconPath = 776,

        /// <summary>DEVPKEY_DeviceClass_DHPRebalanceOptOut</summary>
        [DEVPROPKEY(null, typeof(bool), DEVPROPKEY_FORMAT.SETUP_CLASS_DHP, 2)]
        DeviceClass_DHPRebalanceOptOut = 777,

        /// <summary>DEVPKEY_DeviceClass_ClassCoInstallers</summary>
        [DEVPROPKEY(null, typeof(string[]), DEVPROPKEY_FORMAT.SETUP_CLASS_OTHER, 2)]
        DeviceClass_ClassCoInstallers = 778,

        /// <summary>DEVPKEY_DeviceInterface_FriendlyName</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.INTERFACE, 2)]
        DeviceInterface_FriendlyName = 779,

        /// <summary>DEVPKEY_DeviceInterface_Enabled</summary>
        [DEVPROPKEY(null, typeof(bool), DEVPROPKEY_FORMAT.INTERFACE, 3)]
        DeviceInterface_Enabled = 780,

        /// <summary>DEVPKEY_DeviceInterface_ClassGuid</summary>
        [DEVPROPKEY(null, typeof(Guid), DEVPROPKEY_FORMAT.INTERFACE, 4)]
        DeviceInterface_ClassGuid = 781,

        /// <summary>DEVPKEY_DeviceInterfaceClass_DefaultInterface</summary>
        [DEVPROPKEY(null, typeof(string), DEVPROPKEY_FORMAT.INTERFACE_INSTANCE, 2)]
        DeviceInterfaceClass_DefaultInterface = 782,

        /// <summary>DEVPKEY_DeviceDisplay_IsShowInDisconnectedState</summary>
        [DEVPROPKEY(null, typeof(bool), DEVPROPKEY_FORMAT.DEVICE_DISPLAY, 68)]
        DeviceDisplay_IsShowInDisconnectedState = 783,

        /// <summary>DEVPKEY_DeviceDisplay_IsNotInterestingForDisplay</summary>
        [DEVPROPKEY(null, typeof(bool), DEVPROPKEY_FORMAT.DEVICE_DISPLAY, 74)]
        DeviceDisplay_IsNotInterestingForDisplay = 784,

        /// <summary>DEVPKEY_DeviceDisplay_Category</summary>
        [DEVPROPKEY(null, typeof(string[]), DEVPROPKEY_FORMAT.DEVICE_DISPLAY, 90)]
        DeviceDisplay_Category = 785,

        /// <summary>DEVPKEY_DeviceDisplay_UnpairUninstall</summary>
        [DEVPROPKEY(null, typeof(bool), DEVPROPKEY_FORMAT.DEVICE_DISPLAY, 98)]
        DeviceDisplay_UnpairUninstall = 786,

        /// <summary>DEVPKEY_DeviceDisplay_RequiresUninstallElevation</summary>
        [DEVPROPKEY(null, typeof(bool), DEVPROPKEY_FORMAT.DEVICE_DISPLAY, 99)]
        DeviceDisplay_RequiresUninstallElevation = 787,

        /// <summary>DEVPKEY_DeviceDisplay_AlwaysShowDeviceAsConnected</summary>
        [DEVPROPKEY(null, typeof(bool), DEVPROPKEY_FORMAT.DEVICE_DISPLAY, 101)]
        DeviceDisplay_AlwaysShowDeviceAsConnected = 788,
    }
}
