/*
 * Holds a user's id, name and token, built directly or from three Java getters on an Android
 * object.
 */
using UnityEngine;

namespace com.brirevio.sdk
{
	public class UserInfo
	{
		public UserInfo(string userId, string userName, string userToken)
		{
			this.userId = userId;
			this.userName = userName;
			this.userToken = userToken;
			// Logs only the id and name; the token is left out.
			Debug.Log(string.Concat(new string[]
			{
				"userid=",
				this.userId,
				" userName=",
				this.userName
			}));
		}

		public static UserInfo FromJavaObject(AndroidJavaObject javaObject)
		{
			// Each getter takes no arguments; results fill id, name, token in order.
			return new UserInfo(javaObject.Call<string>("getUserId", new object[0]), javaObject.Call<string>("getUserName", new object[0]), javaObject.Call<string>("getUserToken", new object[0]));
		}

		public string userId;

		public string userName;

		public string userToken;
	}
}
