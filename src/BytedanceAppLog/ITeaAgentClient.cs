/*
 * Declares an analytics agent client. init takes an app name, a channel and a numeric app id, and
 * setDebug, setUserUniqueID and GetSdkVersion sit beside it. The other members report typed events
 * for purchase, register, login, account access, quests, level-up, content views, cart, checkout
 * and payment channel, most of them with an is_success flag, and there are generic onEvent
 * overloads.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BytedanceAppLog {
	public interface ITeaAgentClient {

        void init( string AppName, string Channel , int AppId);
        void setDebug(bool is_debug);
		void setUserUniqueID (string id);
		string GetSdkVersion();
        
        /// <summary>
        /// The amount is an int, so fractional amounts cannot be passed.
        /// </summary>
        void setPurchase(string content_type, string content_name, string content_id,
			int content_num, string payment_channel, string currency, bool is_success, int currency_amount);

        void setRegister(string method, bool is_success);

        void setLogin(string method, bool is_success);

        void setAccessAcount(string account_type, bool is_success);

        void setQuest(string quest_id, string quest_type, string quest_name,
			int quest_no, bool is_success, string description);

        void setUpdateLevel(int level);

        void setViewContent(string content_type, string content_name, string content_id);
        
        void setAddCart(string content_type, string content_name, string content_id,
			int content_num, bool is_success);

        void setCheckout(string content_type, string content_name, string content_id,
			int content_num, bool is_virtual_currency, string virtual_currency, string currency, bool is_success);
        
        void setAccessPaymentChannel(string payment_channel, bool is_success);

        /// <summary>
        /// The onEvent overloads differ only in payload: a string pair, a string key with an int
        /// value, or a dictionary.
        /// </summary>
        void onEvent(string event_name, string key, string value);
        
        void onEvent(string event_name, string key, int value);

        void onEvent(string event_name, Dictionary<string, object> param);


    }
}
