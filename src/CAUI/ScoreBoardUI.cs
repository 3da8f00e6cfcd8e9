/*
 * Builds a leaderboard scene with a board-type popup, three column headers, a scrolling score
 * list, a server-status line and a back button, and fills the list from a network leaderboard
 * service. The constructor builds and restyles the widgets and requests scores; OnUpdate repeats
 * that request once, on the first frame the network reports connected. OnGetScoreboard stores the
 * time-ranged boards and then chains the friends request, whose callback redraws the rows.
 * PopupChanged and ListItemUpdater read the stored static data by popup index, with index 0
 * meaning friends. SetScore posts a new score from a pool thread and skips a repeat of the last
 * score queued.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Services;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.HighLevel.JsonHelper;
using MisaZa;

namespace CAUI
{
	public enum UILanguage
	{
		English
	}
	
	/// <summary>
	/// Every widget field is created in InitializeWidget, which the constructor calls before it
	/// touches any of them.
	/// </summary>
	public class ScoreBoardUI : global::Sce.PlayStation.HighLevel.UI.Scene
	{
		Sce.PlayStation.HighLevel.UI.PopupList typePopup;
		Sce.PlayStation.HighLevel.UI.Label Label_3;
		Sce.PlayStation.HighLevel.UI.Label Label_2;
		Sce.PlayStation.HighLevel.UI.Label Label_1;
		Sce.PlayStation.HighLevel.UI.ListPanel listPanel;
		Sce.PlayStation.HighLevel.UI.Label connectionText;
		Sce.PlayStation.HighLevel.UI.Button _btnBack;
		/// <summary>
		/// Last orientation passed to SetWidgetLayout; onShowing and onShown branch on it.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.LayoutOrientation _currentLayoutOrientation;

		/// <summary>
		/// Uses the horizontal layout, which sets a 960 by 544 design size.
		/// </summary>
		private void InitializeWidget ()
		{
			InitializeWidget (Sce.PlayStation.HighLevel.UI.LayoutOrientation.Horizontal);
		}

		/// <summary>
		/// Each widget is created and attached to RootWidget before it is styled, so
		/// SetWidgetLayout and UpdateLanguage at the end find every field set.
		/// </summary>
		private void InitializeWidget (Sce.PlayStation.HighLevel.UI.LayoutOrientation orientation)
		{
			typePopup = new Sce.PlayStation.HighLevel.UI.PopupList ();
			typePopup.Name = "typePopup";

			Label_3 = new Sce.PlayStation.HighLevel.UI.Label ();
			Label_3.Name = "Label_3";

			Label_2 = new Sce.PlayStation.HighLevel.UI.Label ();
			Label_2.Name = "Label_2";

			Label_1 = new Sce.PlayStation.HighLevel.UI.Label ();
			Label_1.Name = "Label_1";

			listPanel = new Sce.PlayStation.HighLevel.UI.ListPanel ();
			listPanel.Name = "listPanel";

			connectionText = new Sce.PlayStation.HighLevel.UI.Label ();
			connectionText.Name = "connectionText";

			_btnBack = new Sce.PlayStation.HighLevel.UI.Button ();
			_btnBack.Name = "_btnBack";

			RootWidget.AddChildLast (typePopup);
			RootWidget.AddChildLast (Label_3);
			RootWidget.AddChildLast (Label_2);
			RootWidget.AddChildLast (Label_1);
			RootWidget.AddChildLast (listPanel);
			RootWidget.AddChildLast (connectionText);
			RootWidget.AddChildLast (_btnBack);

			Transition = new CrossFadeTransition ();

			// typePopup
			typePopup.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			typePopup.Font = new UIFont (FontAlias.System, 25, FontStyle.Regular);
			typePopup.ListItemTextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			typePopup.ListItemFont = new UIFont (FontAlias.System, 25, FontStyle.Regular);
			typePopup.ListTitleTextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			typePopup.ListTitleFont = new UIFont (FontAlias.System, 25, FontStyle.Regular);

			// Label_3
			Label_3.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			Label_3.Font = new UIFont (FontAlias.System, 25, FontStyle.Regular);
			Label_3.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			Label_3.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			
			// Label_2
			Label_2.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			Label_2.Font = new UIFont (FontAlias.System, 25, FontStyle.Regular);
			Label_2.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			Label_2.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			
			// Label_1
			Label_1.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			Label_1.Font = new UIFont (FontAlias.System, 25, FontStyle.Regular);
			Label_1.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			Label_1.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;

			listPanel.ScrollBarVisibility = Sce.PlayStation.HighLevel.UI.ScrollBarVisibility.ScrollableVisible;
			// Rows are ScoreBoardItemUI instances, which is why ListItemUpdater can cast each item
			// back to that type.
			listPanel.SetListItemCreator (ScoreBoardItemUI.Creator);

			// connectionText
			connectionText.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			connectionText.Font = new UIFont (FontAlias.System, 15, FontStyle.Regular);
			connectionText.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			connectionText.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Right;
			
			// _btnBack
			_btnBack.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			_btnBack.TextFont = new UIFont (FontAlias.System, 25, FontStyle.Regular);

			SetWidgetLayout (orientation);

			// Update Strings
			UpdateLanguage ();
		}

		/// <summary>
		/// Only Vertical has its own placements; every other value takes the 960 by 544 horizontal
		/// layout. Only design size, position, size, anchors and visibility change here, so text
		/// and fonts are left as they are.
		/// </summary>
		public void SetWidgetLayout (Sce.PlayStation.HighLevel.UI.LayoutOrientation orientation)
		{
			switch (orientation) {
			case Sce.PlayStation.HighLevel.UI.LayoutOrientation.Vertical:
			{
				DesignWidth = 544;
				DesignHeight = 960;
				typePopup.SetPosition (586.0f, 25.0f);
				typePopup.SetSize (360.0f, 56.0f);
				/* Anchors typePopup */
				typePopup.Anchors = Anchors.Height;
				typePopup.Visible = true;
				Label_3.SetPosition (7.0f, 7.0f);
				Label_3.SetSize (214.0f, 36.0f);
				/* Anchors Label_3 */
				Label_3.Anchors = Anchors.None;
				Label_3.Visible = true;
				Label_2.SetPosition (7.0f, 7.0f);
				Label_2.SetSize (214.0f, 36.0f);
				/* Anchors Label_2 */
				Label_2.Anchors = Anchors.None;
				Label_2.Visible = true;
				Label_1.SetPosition (7.0f, 7.0f);
				Label_1.SetSize (214.0f, 36.0f);
				/* Anchors Label_1 */
				Label_1.Anchors = Anchors.None;
				Label_1.Visible = true;
				listPanel.SetPosition (40.0f, 110);
				listPanel.SetSize (854.0f, 400.0f);
				/* Anchors listPanel */
				listPanel.Anchors = Anchors.None;
				listPanel.Visible = true;
				connectionText.SetPosition (-70.0f, 501.0f);
				connectionText.SetSize (214.0f, 36.0f);
				/* Anchors connectionText */
				connectionText.Anchors = Anchors.None;
				connectionText.Visible = true;
				_btnBack.SetPosition (730.0f, 478.0f);
				_btnBack.SetSize (214.0f, 56.0f);
				/* Anchors _btnBack */
				_btnBack.Anchors = Anchors.None;
				_btnBack.Visible = true;
				break;
			}
			default:
			{
				DesignWidth = 960;
				DesignHeight = 544;
				typePopup.SetPosition (577.0f, 2);
				typePopup.SetSize (360.0f, 56);
				/* Anchors typePopup */
				typePopup.Anchors = Anchors.Height;
				typePopup.Visible = true;
				Label_3.SetPosition (630.0f, 65.0f);
				Label_3.SetSize (300.0f, 36.0f);
				/* Anchors Label_3 */
				Label_3.Anchors = Anchors.None;
				Label_3.Visible = true;
				Label_2.SetPosition (329.0f, 65.0f);
				Label_2.SetSize (300.0f, 36.0f);
				/* Anchors Label_2 */
				Label_2.Anchors = Anchors.None;
				Label_2.Visible = true;
				Label_1.SetPosition (29.0f, 65.0f);
				Label_1.SetSize (300.0f, 36.0f);
				/* Anchors Label_1 */
				Label_1.Anchors = Anchors.None;
				Label_1.Visible = true;
				listPanel.SetPosition (20.0f, 101.0f);
				listPanel.SetSize (917.0f, 387.0f);
				/* Anchors listPanel */
				listPanel.Anchors = Anchors.None;
				listPanel.Visible = true;
				connectionText.SetPosition (608.0f, 504.0f);
				connectionText.SetSize (329.0f, 30.0f);
				/* Anchors connectionText */
				connectionText.Anchors = Anchors.None;
				connectionText.Visible = true;
				_btnBack.SetPosition (00.0f, 488.0f);
				_btnBack.SetSize (100.0f, 56.0f);
				/* Anchors _btnBack */
				_btnBack.Anchors = Anchors.None;
				_btnBack.Visible = true;
				break;
			}
			}

			// Stored after placement so the show handlers see the layout actually applied.
			_currentLayoutOrientation = orientation;
		}

		/// <summary>
		/// The order of the popup items is the index the rest of the class sends to the service: 0
		/// is Friends, and 1 to 4 are Daily, Weekly, Monthly and All Time.
		/// </summary>
		public void UpdateLanguage()
		{
			// typePopup
			typePopup.ListItems.Clear();
			typePopup.ListItems.AddRange(new[] { "Friends", "Daily", "Weekly", "Monthly", "All Time" });
			// All Time starts selected. PopupChanged is subscribed later in the constructor, so
			// this first selection does not rebuild the list.
			typePopup.SelectedIndex = 4;

			Label_3.Text = "Level Completed";

			Label_2.Text = "Player";

			Label_1.Text = "Rank";

			connectionText.Text = "Server status: not connected.";

			_btnBack.Text = "Back";

		}

		private void onShowing(object sender, EventArgs e)
		{
			switch(_currentLayoutOrientation) {
			case Sce.PlayStation.HighLevel.UI.LayoutOrientation.Vertical:
			{
				break;
			}
			default:
			{
				break;
			}
			}
		}

		private void onShown(object sender, EventArgs e)
		{
			switch(_currentLayoutOrientation) {
			case Sce.PlayStation.HighLevel.UI.LayoutOrientation.Vertical:
			{
				break;
			}
			default:
			{
				break;
			}
			}
		}
		
		/// <summary>
		/// The list starts as one empty section, so no rows are drawn until a response supplies a
		/// count.
		/// </summary>
		public ScoreBoardUI () : base ()
		{
			// Initialize widgets
			InitializeWidget ();
			// Replaces the 25-point system fonts set in InitializeWidget with a 24-point font from
			// the app assets; the status line gets a 15-point copy below.
			UIFont font = new UIFont("/Application/assets/fonts/aircruiserlight.ttf", 24, FontStyle.Regular) ;

			// Assign fonts
			Label_1.Font = font;
			Label_2.Font = font;
			Label_3.Font = font;
			typePopup.Font = font;
			_btnBack.TextFont = font;

			_btnBack.TouchEventReceived += delegate(object sender, Sce.PlayStation.HighLevel.UI.TouchEventArgs ev)
			{
				// Leaves the board by making a new menu scene current.
				UISystem.SetScene(new MenuUIS());
			};

			UIFont font_small = new UIFont("/Application/assets/fonts/aircruiserlight.ttf", 15, FontStyle.Regular) ;
			connectionText.Font = font_small;

			listPanel.SetListItemUpdater (ListItemUpdater);
			// One unnamed section; later code only ever replaces it with another single section
			// holding a new row count.
			listPanel.Sections = new ListSectionCollection () {
				new ListSection("", 0),
			};
			listPanel.ShowItemBorder = false;
			listPanel.ShowSection = false;
			listPanel.ShowEmptySection = false;
			listPanel.UpdateItems();

			typePopup.SelectionChanged += PopupChanged;

			// Sends a request only if already connected; otherwise OnUpdate sends it on the first
			// connected frame.
			GetScoreboard();
		}

		/// <summary>
		/// Runs every frame. Because init is static, the fetch that fires on connection happens
		/// once per process, so a later instance depends on its constructor call instead.
		/// </summary>
		protected override void OnUpdate (float elapsedTime)
		{
			if (Network.State == NetworkState.Connected && !init) {
				init = true;
				GetScoreboard();
			}

			// The status text is rewritten every frame from the current network state, so it
			// overrides any text set by a response callback.
			if (Network.State != NetworkState.Connected) {
				connectionText.Text = "Server status: not connected.";
			} else if (Network.State == NetworkState.Connected) {
				connectionText.Text = "Server status: connected.";
			}
		}
		
		// Built Input functions to handle events for input selection
		public void PopupChanged(object sender, PopupSelectionChangedEventArgs e)
		{
			// The row count for a time-ranged board is looked up by the popup index as decimal
			// text, so Weekly at index 3 queries "3", while index 0 queries the friends data with
			// "f". If the needed data has not arrived yet, the list is left as it is.
			int count = 0;

			if (typePopup.SelectedIndex > 0) {
				if (scoreboardData == null) return;
				count = scoreboardData.GetScoreCount(scoreboardToken, typePopup.SelectedIndex.ToString());
			} else {
				if (friendScoreboardData == null) return;
				count = friendScoreboardData.GetScoreCount(scoreboardToken, "f");
			}
			
			listPanel.Sections = new ListSectionCollection () {
				new ListSection("", count),
			};
			listPanel.UpdateItems();
		}

		/// <summary>
		/// Called by the list for each row it shows. Nothing is drawn until both boards have
		/// arrived; then the entry at item.Index is read from the board the popup selects.
		/// </summary>
		private void ListItemUpdater(ListPanelItem item)
		{
			if (scoreboardData == null || scoreboardData.scoreboard == null
				|| friendScoreboardData == null || friendScoreboardData.scoreboard == null)
				return;
			
			ScoreBoardItemUI itemUI = (ScoreBoardItemUI)item;
			NetworkResponseData.ScoreData score = new NetworkResponseData.ScoreData();
			if (typePopup.SelectedIndex > 0) {
				score = scoreboardData.GetScoreData(scoreboardToken, typePopup.SelectedIndex.ToString(), item.Index);
			} else {
				score = friendScoreboardData.GetScoreData(scoreboardToken, "f", item.Index);
			}
			
			// Rank is one-based, so Index 0 shows "1"; the last argument marks the row whose user
			// equals the username in the time-ranged board, even when the friends board is shown.
			if (score.user.Length > 0)
				itemUI.onUpdate((item.Index + 1).ToString(), score.user, score.score, scoreboardData.username==score.user);
		}

		/// <summary>
		/// One request asks for all four time-ranged boards of the token; the answer reaches
		/// OnGetScoreboard, which then asks for the friends board separately.
		/// </summary>
		private void GetScoreboard()
		{
			if (Network.State == NetworkState.Connected) {
				NetworkGetRequestData requestData = new NetworkGetRequestData();
				requestData.serviceType = NetworkServiceType.Leaderboard;
				requestData.scoreboardTokens = new string[]{scoreboardToken};
				requestData.scoreboardTypes = new NetworkScoreboardType[] { 
					NetworkScoreboardType.All,
					NetworkScoreboardType.Monthly,
					NetworkScoreboardType.Weekly,
					NetworkScoreboardType.Daily
				};
				
				NetworkRequest request = JsonHelper.CreateRequest(requestData);
				request.BeginGetResponse(OnGetScoreboard);
			}
		}

		/// <summary>
		/// Completion callback for GetScoreboard. Any failure returns before the friends request is
		/// made, so neither board is refreshed then.
		/// </summary>
		public void OnGetScoreboard(IAsyncResult rs)
		{
			NetworkRequest request = rs.AsyncState as NetworkRequest;
			try {
				NetworkResponse response = request.EndGetResponse(rs);
				NetworkStreamReader reader = response.GetStreamReader();
				string data = reader.ReadToEnd();
			
				scoreboardData = JsonHelper.Parse(data);
				reader.Close();
				reader.Dispose();
				response.Dispose();
				request.Dispose();
			} catch (Exception) {
				// No answer, or none that reads: keep the scores already shown.
				return;
			}

			// Get Friends Scores
			request = JsonHelper.CreateRequest(new NetworkGetRequestData() {
				scoreboardTokens = new string[]{scoreboardToken},
				serviceType = NetworkServiceType.FriendLeaderboard
			});
			// The friends fetch is chained here, so it is only attempted after the time-ranged
			// boards have parsed.
			request.BeginGetResponse(OnGetFriendsScoreboard);

			// At index 0 the row count is not set here, nor in OnGetFriendsScoreboard, which only
			// redraws existing rows; PopupChanged sets it.
			if (typePopup.SelectedIndex > 0) {
				int count = scoreboardData.GetScoreCount(scoreboardToken, typePopup.SelectedIndex.ToString());
				listPanel.Sections = new ListSectionCollection () {
					new ListSection("", count),
				};
				listPanel.UpdateItems();
			}
		}

		/// <summary>
		/// Completion callback for the friends request. Once friendScoreboardData is set,
		/// ListItemUpdater passes its null check, so the redraw below can fill rows.
		/// </summary>
		public void OnGetFriendsScoreboard(IAsyncResult rs)
		{
			NetworkRequest request = rs.AsyncState as NetworkRequest;
			try {
				NetworkResponse response = request.EndGetResponse(rs);
				NetworkStreamReader reader = response.GetStreamReader();
				string data = reader.ReadToEnd();
			
				friendScoreboardData = JsonHelper.Parse(data);
				reader.Close();
				reader.Dispose();
				response.Dispose();
				request.Dispose();
			} catch (Exception) {
				// No answer, or none that reads: keep the scores already shown.
				return;
			}

			listPanel.UpdateItems();
			connectionText.Text = "Server status: connected.";
		}

		/// <summary>
		/// Static, so game code can post a score without this scene. A score equal to the last one
		/// queued is dropped: calling SetScore("120") twice in a row queues one send, unless the
		/// worker has reset previousScore after a failure.
		/// </summary>
		public static void SetScore(string score)
		{
			if (previousScore == score)
				return;
			
			Console.WriteLine("SetScore");
			previousScore = score;
			ThreadPool.QueueUserWorkItem(SetScoreT, score);
		}

		/// <summary>
		/// Pool-thread worker. It polls the network state once a second for at most 25 tries, about
		/// 25 seconds, then sends the score with a blocking request.
		/// </summary>
		private static void SetScoreT(object scoreObject)
		{
			Console.WriteLine("SetScoreT");
			int i;
			for (i = 0; Network.State != NetworkState.Connected && i < 25; ++i) {
				Console.WriteLine("{0} {1}", Network.State, i);
				Thread.Sleep(1000);
			}

			if (Network.State == NetworkState.Connected) {
				// Keeps sends from overlapping when several scores are queued at once.
				lock (_scoreUpdateLock) {
					try {
						using (NetworkRequest request = JsonHelper.CreateRequest(new NetworkSetRequestData() {
							scoreboardToken = scoreboardToken,
							score = scoreObject.ToString()
						})) {
							using (NetworkResponse response = request.GetResponse()) {
								using (NetworkStreamReader reader = response.GetStreamReader()) {
									// The server's reply is only written to the console.
									Console.WriteLine(reader.ReadToEnd());
								}
							}
						}
					} catch (Exception) {
						// Not sent: the next SetScore of this score sends it again.
						previousScore = "";
					}
				}
			} else {
				// Not connected: the next SetScore of this score tries again.
				previousScore = "";
			}
		}

		public static void OnSetScore(IAsyncResult rs)
		{
			Console.WriteLine("OnSetScore");
			NetworkRequest request = rs.AsyncState as NetworkRequest;
			request.EndGetResponse(rs);
		}

		
		/// <summary>
		/// Static, so every ScoreBoardUI shares these boards and they persist after the scene is
		/// left; each stays null until its first successful response.
		/// </summary>
		private static NetworkResponseData scoreboardData = null;
		private static NetworkResponseData friendScoreboardData = null;
		/// <summary>
		/// Sent with every read and write request, and used as the key when reading counts and
		/// entries from the parsed boards.
		/// </summary>
		private static string scoreboardToken = "YOUR_SCOREBOARD_TOKEN";
		private static bool init = false;
		/// <summary>
		/// Last score queued by SetScore; SetScoreT resets it to "" after a failed or impossible
		/// send.
		/// </summary>
		private static string previousScore = "";
		/// <summary>
		/// Shared by all queued SetScoreT workers.
		/// </summary>
		private static object _scoreUpdateLock = new object ();
	}
}
