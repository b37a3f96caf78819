// Stand-in for the ByteDance app-log (TeaAgent) SDK client behind src/BytedanceAppLog/ITeaAgentClient.cs:
// it records every event it is given, as "name key=value ..." lines; nothing is sent.
using System.Collections.Generic;
using System.Linq;

namespace BytedanceAppLog
{
	public class TeaAgentClient : ITeaAgentClient
	{
		/// <summary>Stand-in record: the events given, oldest first.</summary>
		public readonly List<string> Events = new List<string>();

		public string UserUniqueId { get; private set; }

		public void init(string AppName, string Channel, int AppId) => Record("init", "app_name", AppName, "channel", Channel, "app_id", AppId);

		public void setDebug(bool is_debug) { }

		public void setUserUniqueID(string id) => UserUniqueId = id;

		public string GetSdkVersion() => "stand-in";

		public void setPurchase(string content_type, string content_name, string content_id, int content_num, string payment_channel, string currency, bool is_success, int currency_amount) =>
			Record("purchase", "content_type", content_type, "content_name", content_name, "content_id", content_id, "content_num", content_num,
				"payment_channel", payment_channel, "currency", currency, "is_success", is_success, "currency_amount", currency_amount);

		public void setRegister(string method, bool is_success) => Record("register", "method", method, "is_success", is_success);

		public void setLogin(string method, bool is_success) => Record("log_in", "method", method, "is_success", is_success);

		public void setAccessAcount(string account_type, bool is_success) => Record("access_account", "account_type", account_type, "is_success", is_success);

		public void setQuest(string quest_id, string quest_type, string quest_name, int quest_no, bool is_success, string description) =>
			Record("quest", "quest_id", quest_id, "quest_type", quest_type, "quest_name", quest_name, "quest_no", quest_no, "is_success", is_success, "description", description);

		public void setUpdateLevel(int level) => Record("update_level", "level", level);

		public void setViewContent(string content_type, string content_name, string content_id) =>
			Record("view_content", "content_type", content_type, "content_name", content_name, "content_id", content_id);

		public void setAddCart(string content_type, string content_name, string content_id, int content_num, bool is_success) =>
			Record("add_cart", "content_type", content_type, "content_name", content_name, "content_id", content_id, "content_num", content_num, "is_success", is_success);

		public void setCheckout(string content_type, string content_name, string content_id, int content_num, bool is_virtual_currency, string virtual_currency, string currency, bool is_success) =>
			Record("checkout", "content_type", content_type, "content_name", content_name, "content_id", content_id, "content_num", content_num,
				"is_virtual_currency", is_virtual_currency, "virtual_currency", virtual_currency, "currency", currency, "is_success", is_success);

		public void setAccessPaymentChannel(string payment_channel, bool is_success) => Record("access_payment_channel", "payment_channel", payment_channel, "is_success", is_success);

		public void onEvent(string event_name, string key, string value) => Record(event_name, key, value);

		public void onEvent(string event_name, string key, int value) => Record(event_name, key, value);

		public void onEvent(string event_name, Dictionary<string, object> param) =>
			Record(event_name, param == null ? new object[0] : param.SelectMany(p => new[] { p.Key, p.Value }).ToArray());

		private void Record(string name, params object[] pairs)
		{
			string line = name;
			for (int i = 0; i + 1 < pairs.Length; i += 2)
				line += " " + pairs[i] + "=" + pairs[i + 1];
			Events.Add(line);
		}
	}
}
