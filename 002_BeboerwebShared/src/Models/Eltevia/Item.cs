/*
 * Models one content item in a single broad class, with ItemType and ContentTypeName strings
 * beside the data. It carries texts and a teaser, an active window, a date and end date, attendees
 * and a participant limit, and meeting invitations and a room. It also carries file metadata,
 * videos, tags, viewers and lookup metadata fields. Files and images appear both as full objects
 * (FileItemCollection, ImageItemCollection, Image, CoverImage) and as plain id lists (FilesId,
 * ImagesId).
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Beboerweb.Shared.Models.Eltevia
{
    public class Item
    {
        /// <summary>
        /// The window dates are non-nullable, so an unset window reads as DateTime.MinValue.
        /// </summary>
        public DateTime ActiveFrom { get; set; }
        public DateTime ActiveTo { get; set; }

        public bool AllowEditing { get; set; }
        public bool AllowComments { get; set; }

        /// <summary>
        /// Attendees are kept as two parallel arrays of ids and names, and nothing here keeps their
        /// lengths or order aligned.
        /// </summary>
        public int[] AttendeesUserIds { get; set; }
        public string[] AttendeesUsers { get; set; }

        /// <summary>
        /// Category is a nullable id with its name beside it, so an item without a category holds
        /// null rather than 0. Other types carry a full CategoryItem instead.
        /// </summary>
        public int? Category { get; set; }
        public string CategoryName { get; set; }
        public int CommentCount { get; set; }

        public DateTime CreateDateTime { get; set; }
        public String CreatedBy { get; set; }
        public int CreatedByUserId { get; set; }
        public DateTime Date { get; set; }
        public DateTime EndDate { get; set; }


        public FileItemCollection FileItemCollection { get; set; }
        public bool Highlight { get; set; }
        public int Id { get; set; }
        public FileItem Image { get; set; }
        public DocumentLibraryItem CoverImage { get; set; }
        public ImageItemCollection ImageItemCollection { get; set; }
        public bool IsAttending { get; set; }
        public String ItemKey { get; set; }

        public String ItemType { get; set; }

        /// <summary>
        /// Nullable, so an unset participant limit stays null instead of becoming 0.
        /// </summary>
        public int? MaxNumberOfParticipants { get; set; }
        public bool Newsletter { get; set; }
        public string Place { get; set; }

        public String ShareWithGroupNames { get; set; }

        public string Teaser { get; set; }
        /// <summary>
        /// Text and TrustedText are separate strings, and nothing in this class copies or converts
        /// one into the other.
        /// </summary>
        public string Text { get; set; }
        public String Title { get; set; }
        public string TrustedText { get; set; }

        public DateTime UpdateDateTime { get; set; }
        public string UpdatedBy { get; set; }
        public int UpdatedByUserId { get; set; }
        /// <summary>
        /// ViewedBy lists viewers as FieldUserValue entries, while ViewedByMe is a separate flag
        /// for the current user.
        /// </summary>
        public List<FieldUserValue> ViewedBy { get; set; }
        public Boolean ViewedByMe { get; set; }
        public Tag[] Tags { get; set; }
        public string EditorEmail { get; set; }
        public string AuthorEmail { get; set; }
        public bool HasParentContent { get; set; }

        public string ServerUrl { get; set; }
        public string DocIcon { get; set; }
        public string FileLeafRef { get; set; }
        public string FileType { get; set; }
        public string FileSize { get; set; }
        public string FileRef { get; set; }
        /// <summary>
        /// These id lists sit beside the full collections above, so a change to one side does not
        /// update the other.
        /// </summary>
        public List<int> FilesId { get; set; }
        public List<int> ImagesId { get; set; }


        public IList<UserOrGroup> InvitationSentTo { get; set; }
        public string AppointmentId { get; set; }
        public string MeetingRoom { get; set; }
        public bool IsNew { get; set; }
        public bool UpdateInvitations { get; set; }

        /// <summary>
        /// NukeDate is a string rather than a DateTime, so this type does not check its format.
        /// </summary>
        public string NukeDate { get; set; }
        public List<string> VideoNames { get; set; }
        public List<string> VideoUrls { get; set; }

        public int Encoding { get; set; }

        public string ContentTypeName { get; set; }

        public IList<FormMetaDataField> LookupFields { get; set; }


    }


}
