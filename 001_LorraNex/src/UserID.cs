/// <summary>
/// Defines integer identifiers for the following: robot slots 0–20, legacy red and blue robot
/// names, field elements 20–32, and client slots 40–59 with red and blue aliases. It also defines
/// the server UI, challenge clients and observers at 60–65, and group targets above 100. Several
/// names share one value. For example, ROBOT7, ROBOT_RED7 and ROBOT_REDGUARD are all 7, so a switch
/// over these constants cannot list two such names as cases.
/// </summary>
public class UserID
{
		/// <summary>
		/// 发送端编号。
		/// </summary>
		public const int ROBOT0 = 0;
		public const int ROBOT1 = 1;
		public const int ROBOT2 = 2;
		public const int ROBOT3 = 3;
		public const int ROBOT4 = 4;
		public const int ROBOT5 = 5;
		public const int ROBOT6 = 6;
		public const int ROBOT7 = 7;
		public const int ROBOT8 = 8;
		public const int ROBOT9 = 9;

		public const int ROBOT10 = 10;
		public const int ROBOT11 = 11;


		public const int ROBOT12 = 12;
		public const int ROBOT13 = 13;
		public const int ROBOT14 = 14;
		public const int ROBOT15 = 15;
		public const int ROBOT16 = 16;
		public const int ROBOT17 = 17;
		public const int ROBOT18 = 18;
		public const int ROBOT19 = 19;
		public const int ROBOT20 = 20;

		//------- 以下是老的用户定义,兼容少量的老代码 ---

		//RoboId
		public const int ROBOT_RED1 = 1;
		/// <summary>
		/// Red legacy robots use slots 1–7 and the red base uses 8. Each blue value is the red one
		/// plus 10; for example, ROBOT_BLUE3 = 13.
		/// </summary>
		public const int ROBOT_RED2 = 2;
		public const int ROBOT_RED3 = 3;
		public const int ROBOT_RED4 = 4;
		public const int ROBOT_RED5 = 5;
		public const int ROBOT_RED6 = 6;
		public const int ROBOT_RED7 = 7;
		/// <summary>
		/// The guard and airplane names alias slots 7 and 6, the same values as ROBOT_RED7 and
		/// ROBOT_RED6.
		/// </summary>
		public const int ROBOT_REDGUARD = 7;
		public const int ROBOT_REDAIRPLANE = 6;
		public const int ROBOT_REDBASE = 8;
		public const int ROBOT_BLUE1 = 11;
		public const int ROBOT_BLUE2 = 12;
		public const int ROBOT_BLUE3 = 13;
		public const int ROBOT_BLUE4 = 14;
		public const int ROBOT_BLUE5 = 15;
		public const int ROBOT_BLUE6 = 16;
		public const int ROBOT_BLUE7 = 17;
		public const int ROBOT_BLUEGUARD = 17;
		public const int ROBOT_BLUEAIRPLANE = 16;
		public const int ROBOT_BLUEBASE = 18;

		//场地
		public const int ENV_NONE = 20;
		/// <summary>
		/// Field elements run from 21 to 31 in pairs numbered 1 and 2. ENV_END is one past the last
		/// element, and ENV_NONE has the same value as ROBOT20.
		/// </summary>
		public const int ENV_ISLAND = 21;
		public const int ENV_MAINBUFF1 = 22;
		public const int ENV_MAINBUFF2 = 23;
		public const int ENV_AIRPORT1 = 24;
		public const int ENV_AIRPORT2 = 25;
		public const int ENV_MAGZINE1 = 26;
		public const int ENV_MAGZINE2 = 27;
		public const int ENV_FIREPOINT1 = 28;
		public const int ENV_FIREPOINT2 = 29;
		public const int ENV_TIMECOUNT1 = 30;
		public const int ENV_TIMECOUNT2 = 31;
		public const int ENV_END = 32;

		//客户端
		public const int CLIENT0 = 40;
		/// <summary>
		/// Each client slot is the robot slot plus 40: CLIENT1 is 41 and CLIENT19 is 59.
		/// </summary>
		public const int CLIENT1 = 41;
		public const int CLIENT2 = 42;
		public const int CLIENT3 = 43;
		public const int CLIENT4 = 44;
		public const int CLIENT5 = 45;
		public const int CLIENT6 = 46;
		public const int CLIENT7 = 47;
		public const int CLIENT8 = 48;
		public const int CLIENT9 = 49;
		public const int CLIENT10 = 50;
		public const int CLIENT11 = 51;
		public const int CLIENT12 = 52;
		public const int CLIENT13 = 53;
		public const int CLIENT14 = 54;
		public const int CLIENT15 = 55;
		public const int CLIENT16 = 56;
		public const int CLIENT17 = 57;
		public const int CLIENT18 = 58;
		public const int CLIENT19 = 59;

		/// <summary>
		/// Red player clients alias CLIENT1–CLIENT6 and blue ones alias CLIENT11–CLIENT16, again
		/// robot value plus 40. For example, CLIENT_BLUE2 = 12 + 40 = 52.
		/// </summary>
		public const int CLIENT_RED1 = 41;
		public const int CLIENT_RED2 = 42;
		public const int CLIENT_RED3 = 43;
		public const int CLIENT_RED4 = 44;
		public const int CLIENT_RED5 = 45;
		public const int CLIENT_RED6 = 46;
		public const int CLIENT_BLUE1 = 51;
		public const int CLIENT_BLUE2 = 52;
		public const int CLIENT_BLUE3 = 53;
		public const int CLIENT_BLUE4 = 54;
		public const int CLIENT_BLUE5 = 55;
		public const int CLIENT_BLUE6 = 56;

		/// <summary>
		/// These index constants hold robot-slot values (1–8 red, 11–18 blue), not client values.
		/// </summary>
		public const int CLIENT_INDEX_RED1 = 1;
		public const int CLIENT_INDEX_RED2 = 2;
		public const int CLIENT_INDEX_RED3 = 3;
		public const int CLIENT_INDEX_RED4 = 4;
		public const int CLIENT_INDEX_RED5 = 5;
		public const int CLIENT_INDEX_RED6 = 6;
		public const int CLIENT_INDEX_RED7 = 7;
		public const int CLIENT_INDEX_RED8 = 8;
		public const int CLIENT_INDEX_BLUE1 = 11;
		public const int CLIENT_INDEX_BLUE2 = 12;
		public const int CLIENT_INDEX_BLUE3 = 13;
		public const int CLIENT_INDEX_BLUE4 = 14;
		public const int CLIENT_INDEX_BLUE5 = 15;
		public const int CLIENT_INDEX_BLUE6 = 16;
		public const int CLIENT_INDEX_BLUE7 = 17;
		public const int CLIENT_INDEX_BLUE8 = 18;




		//我自己的和其他用户
		public const int ServerUI = 60;
		public const int ChallengeClient_Red = 61;
		public const int ChallengeClient_Blue = 62;
		public const int OB0 = 63;
		public const int OB1 = 64;
		public const int OB2 = 65;


		//用户最大个数是70，即0~69。
		public const int MAX_USER_ID = 70;
		//分组为100
		public const int GROUPID = 100;

		/// <summary>
		/// Group targets lie above GROUPID (100) and MAX_USER_ID, so they never clash with a single
		/// user. UserIDConvertor treats any value from 100 up as a group.
		/// </summary>
		public const int ROBOTS_ALL = 101;
		public const int ROBOTS_RED_ALL = 102;
		public const int ROBOTS_BLUE_ALL = 103;
		public const int ENVS_ALL = 104;
		public const int CLIENTS_ALL = 105;
		public const int PLAYER_CLIENTS_ALL = 106;
		public const int PLAYER_CLIENTS_RED_ALL = 107;
		public const int PLAYER_CLIENTS_BLUE_ALL = 108;

}
