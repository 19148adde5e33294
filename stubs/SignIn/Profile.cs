// Stand-in for the package's profile store, which lives with its log-in in another module: the profile
// properties named in web.config keep their default values (Theme "": the page gets no theme).
using System;
using System.Configuration;
using System.Web.Profile;

namespace SignIn
{
    public class ProfileStandIn : ProfileProvider
    {
        public override string ApplicationName { get; set; }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection properties)
        {
            var values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in properties)
                values.Add(new SettingsPropertyValue(property));
            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values) { }
        public override int DeleteProfiles(ProfileInfoCollection profiles) { throw new NotSupportedException(); }
        public override int DeleteProfiles(string[] usernames) { throw new NotSupportedException(); }
        public override int DeleteInactiveProfiles(ProfileAuthenticationOption option, DateTime since) { throw new NotSupportedException(); }
        public override int GetNumberOfInactiveProfiles(ProfileAuthenticationOption option, DateTime since) { throw new NotSupportedException(); }
        public override ProfileInfoCollection GetAllProfiles(ProfileAuthenticationOption option, int page, int size, out int total) { throw new NotSupportedException(); }
        public override ProfileInfoCollection GetAllInactiveProfiles(ProfileAuthenticationOption option, DateTime since, int page, int size, out int total) { throw new NotSupportedException(); }
        public override ProfileInfoCollection FindProfilesByUserName(ProfileAuthenticationOption option, string name, int page, int size, out int total) { throw new NotSupportedException(); }
        public override ProfileInfoCollection FindInactiveProfilesByUserName(ProfileAuthenticationOption option, string name, DateTime since, int page, int size, out int total) { throw new NotSupportedException(); }
    }
}
