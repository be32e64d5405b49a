/*
 * Reads and adds comments on a case through the remote service's "comments" endpoints. Reading
 * builds a request that asks only for non-internal comments and supports paging. A caller passes
 * the paging info from the previous batch to get the next one. Both methods log any exception and
 * return a freshly constructed result object instead of throwing, so a failure looks like an empty
 * result to the caller.
 */
using Beboerweb.Shared;
using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.RequestModels.Eltevia;
using Microsoft.Extensions.Logging;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services
{
    public class CommentClient : ElteviaHttpClient
    {
        private readonly ILogger<CommentClient> _logger;
        private readonly string baseAddressExtension = "comments";

        public CommentClient(HttpClient client, ILogger<CommentClient> logger) : base(client)
        {
            _logger = logger;
        }

        /// <summary>
        /// Get comments attached to a case by id
        /// </summary>
        /// <param name="caseId">Id of the case</param>
        /// <param name="rowLimit">Comments with rowNumber greater than</param>
        /// <param name="pagingInfo">pagingInfo (rowNumber) from latest batch of comments</param>
        /// <returns></returns>
        public async Task<CommentsResult> GetCaseComments(
            int caseId,
            uint rowLimit = 0,
            string pagingInfo = null
        )
        {

            CommentsResult comments = new CommentsResult();

            // DisplayInternal is fixed to false, so internal comments are never requested here.
            // With the defaults (rowLimit 0, pagingInfo null) this asks for the first batch.
            GetCommentsRequestModel request = new GetCommentsRequestModel
            {
                DisplayInternal = false,
                ParentItemId = caseId,
                RowLimit = rowLimit,
                PagingInfo = pagingInfo
            };

            try
            { 
                // The status code is not checked; the body is parsed either way.
                var response = await PostAsJsonAsync<GetCommentsRequestModel>("case", request);
                
                // If the body cannot be read as a CommentsResult, the exception goes to the catch
                // and the empty result from above is returned.
                comments = await response.Content.ReadFromJsonAsync<CommentsResult>();

            }
            catch (Exception e)
            {
                _logger.LogError(e.Message.ToString());
            }

            return comments;
        }

        /// <summary>
        /// Save a comment on a case
        /// Returns the commentId of inserted row
        /// </summary>
        /// <param name="newComment">The comment to be added</param>
        /// <returns></returns>
        public async Task<CommentItem> SaveCaseCommentAsync(SaveCaseCommentRequestModel newComment)    
        {
            // Returned unchanged when saving fails, so the caller gets a CommentItem with default
            // values rather than an exception.
            CommentItem commentItem = new CommentItem();

            try
            {
                var response = await PostAsJsonAsync<SaveCaseCommentRequestModel>("savecasecomment", newComment);
                // The service replies with the stored comment, which this returns.
                commentItem = await response.Content.ReadFromJsonAsync<CommentItem>();
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message.ToString());
            }

            return commentItem;
        }

        /// <summary>
        /// Gives the base class "comments" as the address extension for this client's relative
        /// paths.
        /// </summary>
        protected override void OnHttpMethodEnter()
        {
            SetBaseAdressExtension(baseAddressExtension);
        }
    }
}
