/*
 * Every public call builds a NetworkAPI whose operation supplies the HTTP method and route, fills
 * its input and passes it to Send. Send serializes the body, honours SimulateOffline and builds
 * the signed request. Request then awaits the answer and queues the outcome into ResponseCache.
 * ClientDispatcher flushes that queue in Update, which is how every callback comes to run on the
 * main thread. The config and the HttpClient are made lazily on first use and then shared by all
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Jalsarix.Cache;
using LitJson;
using UnityEngine;

namespace Jalsarix.Network
{
    /// <summary>
    /// The game's calls to its server. Each call sends one HTTP request with a JSON body to
    /// NetworkConfig.Domain and hands the answer to its callbacks on the main thread, in a later
    /// frame. A request that fails (server down, timeout, an answer other than 2xx, or
    /// SimulateOffline) reaches the fail callback as a NetworkError. Null callbacks are skipped.
    /// </summary>
    public static class Client
    {
        /// <summary>
        /// Loaded from Resources on first read and kept. Its timeouts are read only when the
        /// HttpClient is made, so later changes to them do not apply.
        /// </summary>
        private static NetworkConfig _config;
        private static HttpClient _http;

        public static NetworkConfig Config
        {
            get
            {
                if (_config == null)
                {
                    _config = Resources.Load<NetworkConfig>("Config/NetworkConfig");
                }
                return _config;
            }
        }

        private static HttpClient Http
        {
            get
            {
                if (_http == null)
                {
                    // One client serves every request. ConnectTimeout limits opening the
                    // connection and Timeout limits the whole request, both in seconds from the
                    // config.
                    _http = new HttpClient(new SocketsHttpHandler { ConnectTimeout = TimeSpan.FromSeconds(Config.ConnectTimeout) });
                    _http.Timeout = TimeSpan.FromSeconds(Config.RequestTimeout);
                }
                return _http;
            }
        }

        #region user

        /// <summary>
        /// The user's record as the server keeps it (rate_us, login_facebook, ...), at the top level.
        /// </summary>
        public static void SyncUserInfo(string userId, RequestSuccess<UserInfoOutput> success, RequestFail fail)
        {
            // The user id rides on the operation; this call sets no input fields.
            NetworkAPI<UserInfoOperation, APIInput, UserInfoOutput> api = new NetworkAPI<UserInfoOperation, APIInput, UserInfoOutput>();
            api.operation.userId = userId;
            Send(api, success, fail);
        }

        /// <summary>
        /// Asks for the saved user's record under "user"; with no saved user id the server makes a
        /// new user.
        /// </summary>
        public static void UpdateUser(RequestSuccess<UpdateUserOutput> success, RequestFail fail)
        {
            // Takes the stored UserID as read at call time instead of an argument.
            PostUserAction(CommonDataManager.Instance.UserID, "update_user", null, success, fail);
        }

        /// <summary>
        /// The daily check-in; the server answers it once a day (UTC) and refuses it again that day.
        /// </summary>
        public static void CheckIn(string userId, RequestSuccess<CheckInOutput> success)
        {
            // No fail callback is passed, so a refused or failed check-in never reaches the
            // caller.
            PostUserAction(userId, "check_in", null, success, null);
        }

        public static void PostRename(string userId, string newName, RequestSuccess<UploadPublicInfoOupt> success)
        {
            JsonData info = new JsonData();
            info["user_name"] = newName;
            PostUserAction(userId, "update_public_info", info, success, null);
        }

        public static void PostLocalGroup(string userId, RequestSuccess<UploadPersonalInfoOupt> success, RequestFail fail)
        {
            JsonData info = new JsonData();
            // Sends the stored group as read now, not a value passed in.
            info["custom_group"] = CommonDataManager.Instance.LocalUserGroup;
            PostUserAction(userId, "update_personal_info", info, success, fail);
        }

        public static void UpdateUserRateUs(string userId, int hasRate)
        {
            JsonData info = new JsonData();
            info["rate_us"] = hasRate;
            // Fire and forget: both callbacks are null, so the answer is dropped.
            PostUserAction<UploadPersonalInfoOupt>(userId, "update_personal_info", info, null, null);
        }

        public static void UpdateUserHasFacebookLogin(string userId, int hasLogin, RequestSuccess<UploadPersonalInfoOupt> success)
        {
            JsonData info = new JsonData();
            info["login_facebook"] = hasLogin;
            PostUserAction(userId, "update_personal_info", info, success, null);
        }

        public static void PostAppFlyerInfo(string userId, JsonData appflyerInfo, RequestSuccess<AppflyerAPOutput> success, RequestFail fail)
        {
            // The caller's JSON goes unchanged as the info payload.
            PostUserAction(userId, "update_appsflyer_info", appflyerInfo, success, fail);
        }

        public static void DiamondUpdate(string userId, List<DiamondChangeAction> changeList, RequestSuccess<DiamondUpdateOutput> success, RequestFail fail)
        {
            NetworkAPI<DiamondUpdateOperation, DiamondUpdateInput, DiamondUpdateOutput> api = new NetworkAPI<DiamondUpdateOperation, DiamondUpdateInput, DiamondUpdateOutput>();
            api.operation.userId = userId;
            api.input.change_list = changeList;
            Send(api, success, fail);
        }

        /// <summary>
        /// Has the server check a paid purchase; it answers with the user's diamonds under "user".
        /// </summary>
        public static void SyncDiamond(string userId, PurchasePostData postData, RequestSuccess<DiamondUpdateOutput> success, RequestFail fail)
        {
            // The purchase data becomes the whole input, exactly as the caller built it.
            NetworkAPI<SyncDiamondOperation, PurchasePostData, DiamondUpdateOutput> api = new NetworkAPI<SyncDiamondOperation, PurchasePostData, DiamondUpdateOutput>();
            api.operation.userId = userId;
            api.input = postData;
            Send(api, success, fail);
        }

        /// <summary>
        /// Every change to the user record shares one operation and input type; only action and
        /// info differ, and info is null for actions that carry nothing.
        /// </summary>
        private static void PostUserAction<Output>(string userId, string action, JsonData info, RequestSuccess<Output> success, RequestFail fail)
            where Output : APIOutput, new()
        {
            NetworkAPI<UserUpdateOperation, UserUpdateInput, Output> api = new NetworkAPI<UserUpdateOperation, UserUpdateInput, Output>();
            api.operation.userId = userId;
            api.input.action = action;
            api.input.info = info;
            Send(api, success, fail);
        }

        #endregion

        #region mails

        /// <summary>
        /// The saved user's compensation feeds.
        /// </summary>
        public static void QueryBonusFeeds(RequestSuccess<QueryBonusFeedOutput> success)
        {
            NetworkAPI<BonusFeedOperation, APIInput, QueryBonusFeedOutput> api = new NetworkAPI<BonusFeedOperation, APIInput, QueryBonusFeedOutput>();
            api.operation.userId = CommonDataManager.Instance.UserID;
            // No fail callback is passed, so errors reach no one.
            Send(api, success, null);
        }

        public static void FeedbackMessage(string userId, string deviceModel, string message, RequestSuccess<FeedbackMessageOutput> success, RequestFail fail)
        {
            NetworkAPI<FeedbackMessageOperation, FeedbackMessageInput, FeedbackMessageOutput> api = new NetworkAPI<FeedbackMessageOperation, FeedbackMessageInput, FeedbackMessageOutput>();
            api.operation.userId = userId;
            // The device model and message go as given, with no length or empty check here.
            api.input.device_model = deviceModel;
            api.input.message = message;
            Send(api, success, fail);
        }

        public static void FeedbackAllRecord(string userId, RequestSuccess<FeedbackAllRecordOutput> success, RequestFail fail)
        {
            NetworkAPI<FeedbackAllRecordOperation, FeedbackAllRecordInput, FeedbackAllRecordOutput> api = new NetworkAPI<FeedbackAllRecordOperation, FeedbackAllRecordInput, FeedbackAllRecordOutput>();
            api.operation.userId = userId;
            Send(api, success, fail);
        }

        public static void FeedbackRefreshRecord(string userId, RequestSuccess<FeedbackRefreshRecordOutput> success, RequestFail fail)
        {
            NetworkAPI<FeedbackRefreshRecordOperation, FeedbackRefreshRecordInput, FeedbackRefreshRecordOutput> api = new NetworkAPI<FeedbackRefreshRecordOperation, FeedbackRefreshRecordInput, FeedbackRefreshRecordOutput>();
            api.operation.userId = userId;
            Send(api, success, fail);
        }

        #endregion

        #region events

        public static void QueryEvent(string userId, RequestSuccess<EventUpdateOutput> success, RequestFail fail)
        {
            NetworkAPI<EventUpdateOperation, EventUpdateInput, EventUpdateOutput> api = new NetworkAPI<EventUpdateOperation, EventUpdateInput, EventUpdateOutput>();
            api.operation.userId = userId;
            Send(api, success, fail);
        }

        public static void QueryLeaderboard(string userId, string eventId, RequestSuccess<LeaderboardUpdateOutput> success, RequestFail fail)
        {
            NetworkAPI<LeaderboardUpdateOperation, APIInput, LeaderboardUpdateOutput> api = new NetworkAPI<LeaderboardUpdateOperation, APIInput, LeaderboardUpdateOutput>();
            api.operation.userId = userId;
            // The event id rides on the operation here, whereas ClaimReward and PostUserScore put
            // it in the input.
            api.operation.eventId = eventId;
            Send(api, success, fail);
        }

        /// <summary>
        /// The score goes as BigNumber's two parts, e.g. 1.5 and 2 for 1.5 million.
        /// </summary>
        public static void PostUserScore(string userId, string eventId, BigNumber score, RequestSuccess<ScoreUpdateOutput> success)
        {
            NetworkAPI<ScoreUpdateOperation, ScoreUpdateInput, ScoreUpdateOutput> api = new NetworkAPI<ScoreUpdateOperation, ScoreUpdateInput, ScoreUpdateOutput>();
            api.operation.userId = userId;
            api.input.model_postScore.event_id = eventId;
            // The invariant culture keeps a dot as the decimal mark, so the number part of 1.5
            // million is sent as "1.5".
            api.input.model_postScore.score_number_part = score.number.ToString(CultureInfo.InvariantCulture);
            api.input.model_postScore.score_unit_part = score.units.ToString(CultureInfo.InvariantCulture);
            Send(api, success, null);
        }

        public static void ClaimReward(string userId, string eventId, RequestSuccess<RewardUpdateOutput> success, RequestFail fail)
        {
            NetworkAPI<RewardUpdateOperation, RewardUpdateInput, RewardUpdateOutput> api = new NetworkAPI<RewardUpdateOperation, RewardUpdateInput, RewardUpdateOutput>();
            api.operation.userId = userId;
            api.input.model_InputModel.event_id = eventId;
            Send(api, success, fail);
        }

        #endregion

        /// <summary>
        /// The body is made here, on the calling thread, so later changes to what the input holds
        /// (such as a list the caller clears) do not reach it. A GET sends no body. Every request is
        /// signed with the body it sends (NetworkExtensions.Encrpt).
        /// </summary>
        private static void Send<Operation, Input, Output>(NetworkAPI<Operation, Input, Output> api, RequestSuccess<Output> success, RequestFail fail)
            where Operation : APIOperation, new()
            where Input : APIInput, new()
            where Output : APIOutput, new()
        {
            // Made on the main thread, before any answer can arrive.
            _ = MonoSingleton<ClientDispatcher>.Instance;
            string body = api.operation.method == "GET" ? string.Empty : api.input.ToJson();
            // With SimulateOffline no request is made, and the fail callback runs later through
            // the same queue a real failure uses.
            if (Config.SimulateOffline)
            {
                Fail(fail, new NetworkError { state = ErrorState.Error, message = "offline" });
                return;
            }
            // The URI is the domain plus the route, passed through Encrpt with the same body
            // string that becomes the content, so the signed text and the sent text match.
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(api.operation.method),
                new UriBuilder(Config.Domain + api.operation.route).Encrpt(body).Uri);
            // An empty body, as with every GET, sends no content and no content type.
            if (body.Length > 0)
            {
                request.Content = new StringContent(body, Encoding.UTF8, "application/json");
            }
            // The api's own output object receives the raw answer text and is what the success
            // callback gets.
            Request(request, api.output, success, fail);
        }

        /// <summary>
        /// Runs detached as async void, awaited by no one, so its outcome leaves only through
        /// ResponseCache and not through a return value.
        /// </summary>
        private static async void Request<Output>(HttpRequestMessage request, Output output, RequestSuccess<Output> success, RequestFail fail)
            where Output : APIOutput
        {
            // Filled in by whichever branch fails; a success returns before it is used.
            NetworkError error = new NetworkError();
            try
            {
                // The using block disposes the response after its content has been read in full.
                using (HttpResponseMessage response = await Http.SendAsync(request))
                {
                    // Read whatever the status, so a failed answer's text becomes the error
                    // message.
                    output.output = await response.Content.ReadAsStringAsync();
                    if (response.IsSuccessStatusCode)
                    {
                        // Queued, not called: the success callback runs on the next flush by
                        // ClientDispatcher.
                        ResponseCache.Add(() =>
                        {
                            if (success != null)
                            {
                                success(output);
                            }
                        });
                        return;
                    }
                    error.state = ErrorState.ServerError;
                    // A 404 answer, for example, gives state ServerError, code 404 and the answer
                    // body as the message.
                    error.code = (int)response.StatusCode;
                    error.message = output.output;
                }
            }
            catch (TaskCanceledException e)
            {
                // HttpClient reports its own Timeout as a TaskCanceledException, so that case
                // becomes TimedOut.
                error.state = ErrorState.TimedOut;
                error.message = e.Message;
            }
            catch (Exception e)
            {
                // Any other failure, such as a refused connection, becomes a plain Error carrying
                // the exception's message.
                error.state = ErrorState.Error;
                error.message = e.Message;
            }
            Fail(fail, error);
        }

        private static void Fail(RequestFail fail, NetworkError error)
        {
            // Queued like a success, so a failure is never reported inside the call that started
            // it, not even an offline one.
            ResponseCache.Add(() =>
            {
                if (fail != null)
                {
                    fail(error);
                }
            });
        }
    }

    /// <summary>
    /// Hands the answers held in ResponseCache to their callbacks each frame, on the main thread.
    /// </summary>
    public class ClientDispatcher : MonoSingleton<ClientDispatcher>
    {
        void Update()
        {
            ResponseCache.Flush();
        }
    }
}
