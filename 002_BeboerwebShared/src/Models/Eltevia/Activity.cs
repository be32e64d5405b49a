/*
 * Plain data shapes for an activity, the place it is held, and one person's registration for it;
 * none of the classes has behaviour of its own. An ActivityRegistration refers to its activity
 * through the FieldLookupValue in its Activity property rather than holding an Activity object.
 * Activity reaches its Place and its file references as nested properties.
 */
using System;

namespace Beboerweb.Shared.Models.Eltevia
{
    public class Activity
    {
        public string About { get; set; }
        public bool Draft { get; set; }
        /// <summary>
        /// ActiveFrom and ActiveTo are non-nullable DateTime, so a value that was never set reads
        /// as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime ActiveFrom { get; set; }
        public DateTime ActiveTo { get; set; }
        public DateTime Modified { get; set; }
        public int MaxNumberOfParticipants { get; set; }
        public FieldUserValue ContactPerson { get; set; }
        public string ExternalAccess { get; set; }
        public string NotificationText { get; set; }
        public DateTime Created { get; set; }
        public Place Place { get; set; }
        /// <summary>
        /// RegistrationDeadline, StartDate and EndDate are strings, unlike the DateTime fields
        /// above, so comparing them as dates needs parsing first.
        /// </summary>
        public string RegistrationDeadline { get; set; }
        public bool RegistrationRequired { get; set; }
        public bool SendReminderToParticipants { get; set; }
        public bool SendNotificationToContactPerson { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string Title { get; set; }
        public FieldUserValue Author { get; set; }
        public FieldUserValue Editor { get; set; }
        public int ID { get; set; }
        public FieldLookupValue Form { get; set; }
        public string MonthName { get; set; }
        /// <summary>
        /// FileIds and FileItemCollection are independent properties, and nothing here keeps them
        /// in step.
        /// </summary>
        public System.Collections.Generic.List<int> FileIds { get; set; }
        public FileItemCollection FileItemCollection { get; set; }

    }

    public class Place
    {
        public string AddressAndType { get; set; }
    }

    public class ActivityRegistration
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public string FullName { get; set; }
        public string Adress { get; set; }
        public string Zipcode { get; set; }
        public string City { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string MobileNumber { get; set; }
        public int InteressentNumber { get; set; }
        public int TenancyNumber { get; set; }
        public int CompanyNumber { get; set; }
        public int DepartmentNumber { get; set; }
        public int TenantNumber { get; set; }
        public FieldLookupValue Activity { get; set; }
        /// <summary>
        /// RegistrationJson is typed object and RegistrationJsonString is a separate string; the
        /// class does not convert between them, so each must be set before it is read.
        /// </summary>
        public object RegistrationJson { get; set; }
        public string RegistrationJsonString { get; set; }
        public DateTime Modified { get; set; }
        public DateTime Created { get; set; }
        public FieldUserValue Author { get; set; }
        public FieldUserValue Editor { get; set; }
    }

}
