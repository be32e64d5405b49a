/*
 * Describes groups and their members. SiteGroup holds an id, an AzureId, a title and a list of
 * UserOrGroup members. UserOrGroup serves for both users and groups, told apart by IsGroup. It
 * mixes user fields such as email, job title and office with group settings and a group owner.
 */
using System;
using System.Collections.Generic;

namespace Beboerweb.Shared.Models.Eltevia
{
    public class SiteGroup
    {
        public int Id { get; set; }
        public string AzureId { get; set; }
        public string Title { get; set; }
        public List<UserOrGroup> Users { get; set; }

    }
    public class UserOrGroup
    {
        public string AzureId { get; set; }
        public string Description { get; set; }
        public string Email { get; set; }
        public int Id { get; set; }
        public string AccountName { get; set; }
        public string Title { get; set; }
        public string PictureUrl { get; set; }
        public bool IsGroup { get; set; }
        public String LongGroupKey { get; set; }
        public string PreferredLanguage { get; set; }
        public string AlternateEmail { get; set; }
        public string JobTitle { get; set; }
        public bool AssignedLicenses { get; set; }
        public bool AssignedPlans { get; set; }
        public string Office { get; set; }


        public int GroupId { get; set; }
        public bool IsExternalUser { get; set; }
        /// <summary>
        /// The group settings are nullable booleans, so a setting that was never read or given
        /// stays null and can be told apart from an explicit false.
        /// </summary>
        public bool? OnlyAllowMembersViewMembership { get; set; }
        public bool? AllowMembersEditMembership { get; set; }
        public bool? AllowRequestToJoinLeave { get; set; }
        public bool? AutoAcceptRequestToJoinLeave { get; set; }
        public string GroupOwner { get; set; }
    }
}
