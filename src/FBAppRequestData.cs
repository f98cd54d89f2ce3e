/*
 * Holds one app request: its id, sender, recipient and a type parsed from the request's data
 * string. The string constants pair each request with its reply, and SetRequestType and
 * GetReplyFor translate between those strings and FBRequestType. The static helpers send a life or
 * world-unlock request, connecting first when needed.
 */
using UnityEngine;

public class FBAppRequestData {
	
	public const string FB_REQUEST_LIFE = "request_life";	
	public const string FB_SEND_LIFE = "send_life";	
	
	public const string FB_REQUEST_WORLD2 = "request_world_2";	
	public const string FB_REQUEST_WORLD3 = "request_world_3";	
	public const string FB_REQUEST_WORLD4 = "request_world_4";	
	public const string FB_REQUEST_WORLD5 = "request_world_5";
	
	public const string FB_SEND_WORLD2 = "send_world_2";	
	public const string FB_SEND_WORLD3 = "send_world_3";	
	public const string FB_SEND_WORLD4 = "send_world_4";	
	public const string FB_SEND_WORLD5 = "send_world_5";
	
	/// <summary>
	/// Each world from 2 to 5 has a request type and a matching received-gift type; UNKNOWN marks
	/// any unrecognised string.
	/// </summary>
	public enum FBRequestType {
		UNKNOWN, LIFE_REQUEST, LIFE_SENT,
		UNLOCK2_REQUEST, UNLOCK2_SENT, UNLOCK3_REQUEST, UNLOCK3_SENT, UNLOCK4_REQUEST, UNLOCK4_SENT,
		UNLOCK5_REQUEST, UNLOCK5_SENT
	};
	
	
	private FBRequestType typeRequest;
	private string idRequest;

	  
	
	private string idFrom;
	private string idTo;
	
	public FBAppRequestData() {
	}

	public void FBRequest () {
		
	}
	
	public void SetIdTo(string str) {
		idTo = str;	
	}
	
	public void SetIdFrom(string str) {
		idFrom = str;	
	}
	
	public string GetIdFrom() {
		return idFrom;
	}
	
	public string GetIdTo() {
		return idTo;	
	}
	
	public string GetIdRequest() {
		return idRequest;
	}
	
	public void SetIdRequest(string str) {
		idRequest = str;
	}
	
	/// <summary>
	/// Uses only its argument, not this instance's type; anything that is not a request, such as
	/// LIFE_SENT, yields "unknown".
	/// </summary>
	public string GetReplyFor(FBRequestType requestType) {
		
		switch(requestType) {
		case FBRequestType.LIFE_REQUEST:
			return FB_SEND_LIFE;
				
		case FBRequestType.UNLOCK2_REQUEST:
			return FB_SEND_WORLD2;
			
		case FBRequestType.UNLOCK3_REQUEST:
			return FB_SEND_WORLD3;
	
		case FBRequestType.UNLOCK4_REQUEST:
			return FB_SEND_WORLD4;
		
		case FBRequestType.UNLOCK5_REQUEST:
			return FB_SEND_WORLD5;
			
		}
		return "unknown";
	}


	
	public static void RequestLife() {
		
		// When not connected it only starts the connection and returns, so the caller must request
		// again once connected.
		if (!FBEltanixMgr.isConnected()) {	
			FBEltanixMgr.ConnectToFacebook(null);
			return;
		}
		
		
		FBEltanixMgr.SendRequest("Life Request", "I need a life", FB_REQUEST_LIFE, null);
	}
	/// <summary>
	/// Only worlds 2 to 5 are accepted; e.g. 1 or 6 leaves request null and nothing is sent, after
	/// the same connect-first check as RequestLife.
	/// </summary>
	public static void RequestWorldUnlock(int numWorld) {
		
	
		if (!FBEltanixMgr.isConnected()) {	
			FBEltanixMgr.ConnectToFacebook(null);
			return;
		}
		
		string request = null;
		
		switch(numWorld) {
		case 2:
			request = FB_REQUEST_WORLD2;
			break;
			
		case 3:
			request = FB_REQUEST_WORLD3;
			break;
		
		case 4:
			request = FB_REQUEST_WORLD4;
			break;
			
		case 5:
			request = FB_REQUEST_WORLD5;
			break;
		}
		
		if (request == null) {
			return;	
		}
		
			FBEltanixMgr.SendRequest("World Unlock", "I Need to unlock next world", request, null);
		
	}
		
	/// <summary>
	/// Exact, case-sensitive match on the data string; e.g. "send_world_4" gives UNLOCK4_SENT,
	/// while null or any other string falls to UNKNOWN.
	/// </summary>
	public void SetRequestType(string str) {
		
		switch(str) {
			case FB_REQUEST_LIFE:
				typeRequest = FBRequestType.LIFE_REQUEST;
				break;
			
			case FB_SEND_LIFE:
				typeRequest = FBRequestType.LIFE_SENT;
				break;
			
			case FB_REQUEST_WORLD2:
				typeRequest = FBRequestType.UNLOCK2_REQUEST;
				break;
			
			case FB_REQUEST_WORLD3:
				typeRequest = FBRequestType.UNLOCK3_REQUEST;
				break;
			
			case FB_REQUEST_WORLD4:
				typeRequest = FBRequestType.UNLOCK4_REQUEST;
				break;
			
			case FB_REQUEST_WORLD5:
				typeRequest = FBRequestType.UNLOCK5_REQUEST;
				break;
			
			
			case FB_SEND_WORLD2:
				typeRequest = FBRequestType.UNLOCK2_SENT;
				break;
			
			case FB_SEND_WORLD3:
				typeRequest = FBRequestType.UNLOCK3_SENT;
				break;
			
			case FB_SEND_WORLD4:
				typeRequest = FBRequestType.UNLOCK4_SENT;
				break;
			
			case FB_SEND_WORLD5:
				typeRequest = FBRequestType.UNLOCK5_SENT;
				break;
			
			default:
				typeRequest = FBRequestType.UNKNOWN;
				break;
		}
		
	}
	
	public FBRequestType GetRequestType() {
		return typeRequest;
	}
}
