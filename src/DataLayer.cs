using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using TMPro;

public class DataLayer
{
	private DataLayer() { }
	
	private const string ciurmappData_playerCount = "CAD_PC";
	private const string ciurmappData_difficulty = "CAD_D";

	public static bool goToMenu = true;
	public static bool goToEnding = false;
	
	private static DataLayer _instance;
	public static DataLayer Instance
	{
		get
		{
			if ( _instance == null )
			{
				_instance = new DataLayer();
			}

			return _instance;
		}
	}

	public int PlayerCount
	{
		get { return PlayerPrefs.GetInt( ciurmappData_playerCount, 2 ); }
		set { PlayerPrefs.SetInt( ciurmappData_playerCount, value ); }
	}

	public int Difficulty
	{
		get { return PlayerPrefs.GetInt( ciurmappData_difficulty, DifficultyManager.MEDIUM ); }
		set { PlayerPrefs.SetInt( ciurmappData_difficulty, value ); }
	}

	public int MuteMusic
	{
		get { return PlayerPrefs.GetInt( "MusicOn", 1 ); }
		set {
			PlayerPrefs.SetInt( "MusicOn", value );
			if( value == 0 )
			{
				AudioManager.Instance.isMusicOn = false;
				AudioManager.Instance.mainMusicSource.Pause();
				AudioManager.Instance.secMusicSource.Pause();	
			}else
			{
				AudioManager.Instance.isMusicOn = true;
				AudioManager.PlayMainMusic( "music_menu" );
				AudioManager.PlayMusicParallel( "music_amb_sea", "Music" );	
			}
		}
	}

	public int MuteSound
	{
		get { return PlayerPrefs.GetInt( "SoundOn", 1 ); }
		set {
			PlayerPrefs.SetInt( "SoundOn", value );
			if( value == 0 )
			{
				AudioManager.Instance.isAudioOn = false;
			}else
			{
				AudioManager.Instance.isAudioOn = true;
			}
		}
	}
	


	public static void SendAnalitycsCustomEvent( string eventName, Dictionary<string, object> eventDict )
	{
		Analytics.CustomEvent( eventName, eventDict );
	}

    #region Minigame Helpers

    public static class GraphicResources
    {
		#region Paths

		public const string ABPTB_Path = "Prefabs/Missions/PTB_Customs";
		public const string ABPTB_Template_Panel = "AB_PTB_P_{0}_{1}";
		public const string ABPTB_Template_Tab = "AB_PTB_T_{0}_{1}";

		#endregion

		#region Generics

		/// <summary>
		/// Finds the transform of the root canvas in the scene
		/// </summary>
		/// <returns>The root canvas transform, or null if not found</returns>
		private static RectTransform getRootCanvasTransform()
		{
			var rootCanvas = Array.Find( GameObject.FindObjectsOfType( typeof( Canvas ) ), c => c.name.Equals( "ABRootCanvas" ) ) as Canvas;

			if (rootCanvas != null)
			{
				return rootCanvas.GetComponent<RectTransform>();
			}

			return null;
		}

		/// <summary>
		/// Instantiates a generic botton popup for <see cref="DEVPopup"/>
		/// </summary>
		/// <returns>The popup script reference</returns>
		public static GenericPopup InstantiateDEVPopup( RectTransform parent, string title, string message )
        {
			var prefab = Resources.Load<RectTransform>( "_DEV/DEVPopup");
			var rResource = UnityEngine.Object.Instantiate<RectTransform>( prefab );
			var gpResource = rResource.GetComponentInChildren<GenericPopup>();

			gpResource.Title = title;
			gpResource.Message = message;

			rResource.SetParent( parent );
			rResource.localScale = Vector3.one;
			rResource.localPosition = Vector3.zero;
			rResource.offsetMin = Vector2.zero;
			rResource.offsetMax = Vector2.zero;

			return gpResource;
        }
        
        public static float MoveAnimationAnchoredPos(int posX34 = -136, int posX916 = -474)
        {
            // in that range we want to lerp posx
            float currentAspect = (float)Screen.width / (float)Screen.height;
			float lerp4x3 = 4.0f/3.0f;
			float lerp16x9 = 16.0f/9.0f;

            float fLerp = Mathf.InverseLerp( lerp4x3, lerp16x9, currentAspect );
            return Mathf.Lerp(posX34, posX916, fLerp);
        }

        /// <summary>
        /// Instantiates a generic botton popup for <see cref="GenericPopup"/>
        /// </summary>
        /// <returns>The popup script reference</returns>
        public static GenericPopup InstantiateBinarySurrenderPopup( RectTransform parent, string title, string message, string cancelLabel, string confirmLabel )
        {
            var prefab = Resources.Load<RectTransform>( "Popups/Popup_Binary_surrender" );
			var rResource = UnityEngine.Object.Instantiate<RectTransform>( prefab );
			var gpResource = rResource.GetComponentInChildren<GenericPopup>();

			gpResource.Title = title;
			gpResource.Message = message;

			gpResource.cancelLabel.text = cancelLabel;
			gpResource.confirmLabel.text = confirmLabel;
            gpResource.cancelLabel2.text = cancelLabel;
			gpResource.confirmLabel2.text = confirmLabel;

			gpResource.popupAnimator = rResource.GetComponent<Animator>();
			rResource.SetParent( parent );
			rResource.localScale = Vector3.one;
			rResource.localPosition = Vector3.zero;
            var animationRT = gpResource.animationRect;
            animationRT.anchoredPosition = new Vector2(MoveAnimationAnchoredPos(-136,-474), animationRT.anchoredPosition.y);
			rResource.offsetMin = Vector2.zero;
			rResource.offsetMax = Vector2.zero;

			return gpResource;
        }
        
		/// <summary>
		/// Instantiates a generic botton popup for <see cref="GenericPopup"/>
		/// </summary>
		/// <returns>The popup script reference</returns>
		public static GenericPopup InstantiateBinaryPopup( RectTransform parent, string title, string message, string cancelLabel, string confirmLabel )
		{
			var prefab = Resources.Load<RectTransform>( "Popups/Popup_Binary" );
			var rResource = UnityEngine.Object.Instantiate<RectTransform>( prefab );
			var gpResource = rResource.GetComponentInChildren<GenericPopup>();

			gpResource.Title = title;
			gpResource.Message = message;

			gpResource.cancelLabel.text = cancelLabel;
			gpResource.confirmLabel.text = confirmLabel;
			gpResource.cancelLabel2.text = cancelLabel;
			gpResource.confirmLabel2.text = confirmLabel;

			rResource.SetParent( parent );
			rResource.localScale = Vector3.one;
			rResource.localPosition = Vector3.zero;
			rResource.offsetMin = Vector2.zero;
			rResource.offsetMax = Vector2.zero;

			return gpResource;
		}
        
		/// <summary>
		/// Instantiates a credits binary popup for <see cref="GenericPopup"/>
		/// </summary>
		/// <returns>The popup script reference</returns>
		public static GenericPopup InstantiateBinaryPopupCredits( RectTransform parent )
		{
			var prefab = Resources.Load<RectTransform>( "Popups/Popup_Credits" );
			var rResource = UnityEngine.Object.Instantiate<RectTransform>( prefab );
			var gpResource = rResource.GetComponentInChildren<GenericPopup>();

			rResource.SetParent( parent );
			rResource.localScale = Vector3.one;
			rResource.offsetMin = new Vector2(-5,1988);
			rResource.offsetMax = new Vector2(5,1991);

			return gpResource;
		}

		/// <summary>
		/// Instantiates a kraken binary popup for <see cref="GenericPopup"/>
		/// </summary>
		/// <returns>The popup script reference</returns>
		public static GenericPopup InstantiateBinaryKrakenPopup( RectTransform parent, string title, string message, string cancelLabel, string confirmLabel )
		{
			var prefab = Resources.Load<RectTransform>( "Popups/Popup_Binary_kraken" );
			var rResource = UnityEngine.Object.Instantiate<RectTransform>( prefab );
			var gpResource = rResource.GetComponentInChildren<GenericPopup>();

			gpResource.Title = title;
			gpResource.Message = message;
			
			gpResource.cancelLabel.text = cancelLabel;
			gpResource.confirmLabel.text = confirmLabel;
			gpResource.cancelLabel2.text = cancelLabel;
			gpResource.confirmLabel2.text = confirmLabel;

			rResource.SetParent( parent );
			rResource.localScale = Vector3.one;
			rResource.localPosition = Vector3.zero;
			rResource.offsetMin = Vector2.zero;
			rResource.offsetMax = Vector2.zero;

			return gpResource;
		}
        
		/// <summary>
		/// Instantiates a generic botton popup for <see cref="GenericPopup"/>
		/// </summary>
		/// <returns>The popup script reference</returns>
		public static GenericPopup InstantiateBinarMapOptionyPopup( RectTransform parent, string title, string cancelLabel, string confirmLabel )
        {
			var prefab = Resources.Load<RectTransform>( "Popups/Popup_BinaryMapOption" );
			var rResource = UnityEngine.Object.Instantiate<RectTransform>( prefab );
			var gpResource = rResource.GetComponentInChildren<GenericPopup>();

			gpResource.Title = title;

            // musica mute/on
            if(DataLayer.Instance.MuteMusic==0)
            {
                gpResource.popupButtons[0].GetComponentsInChildren<Image>()[1].enabled = false;
            }else
            {
                gpResource.popupButtons[0].GetComponentsInChildren<Image>()[1].enabled = true;
            }
            // suono mute/on
            if(DataLayer.Instance.MuteSound==0)
            {
                gpResource.popupButtons[1].GetComponentsInChildren<Image>()[1].enabled = false;
            }else
            {
                gpResource.popupButtons[1].GetComponentsInChildren<Image>()[1].enabled = true;
            }
            
            
			rResource.SetParent( parent );
			rResource.localScale = Vector3.one;
			rResource.localPosition = Vector3.zero;
			rResource.offsetMin = Vector2.zero;
			rResource.offsetMax = Vector2.zero;

			return gpResource;
		}

		/// <summary>
		/// Instantiates a generic botton popup for <see cref="GenericPopup"/>
		/// </summary>
		/// <returns>The popup script reference</returns>
		public static GenericPopup InstantiateBinaryMenuOptionPopup( RectTransform parent, string title, string cancelLabel, string confirmLabel )
        {
			var prefab = Resources.Load<RectTransform>( "Popups/Popup_BinaryMenuOption" );
			var rResource = UnityEngine.Object.Instantiate<RectTransform>( prefab );
			var gpResource = rResource.GetComponentInChildren<GenericPopup>();

			gpResource.Title = title;

            // musica mute/on
            if(DataLayer.Instance.MuteMusic==0)
            {
                gpResource.popupButtons[0].GetComponentsInChildren<Image>()[1].enabled = false;
            }else
            {
                gpResource.popupButtons[0].GetComponentsInChildren<Image>()[1].enabled = true;
            }
            // suono mute/on
            if(DataLayer.Instance.MuteSound==0)
            {
                gpResource.popupButtons[1].GetComponentsInChildren<Image>()[1].enabled = false;
            }else
            {
                gpResource.popupButtons[1].GetComponentsInChildren<Image>()[1].enabled = true;
            }
            
            
			rResource.SetParent( parent );
			rResource.localScale = Vector3.one;
			rResource.offsetMin = new Vector2(-5,1988);
			rResource.offsetMax = new Vector2(5,1991);

			return gpResource;
		}
        
		/// <summary>
		/// Instantiates a mission brief popup for <see cref="MissionBriefingPopup"/>
		/// </summary>
		/// <returns>The popup script reference</returns>
		public static MissionBriefingPopup InstantiateBriefPopup( RectTransform parent, int missionId )
        {
			var prefab = Resources.Load<RectTransform>( "Popups/Popup_MissionBrief" );
            var briefData = Resources.Load<MissionBriefingData>( "ScriptableObjects/_Missions/brief_" + missionId );
			var rResource = UnityEngine.Object.Instantiate<RectTransform>( prefab );
			var gpResource = rResource.GetComponentInChildren<MissionBriefingPopup>();
            gpResource.PopulateUI( briefData );

			rResource.SetParent( parent );
			rResource.localScale = Vector3.one;
			rResource.localPosition = Vector3.zero;
			rResource.offsetMin = Vector2.zero;
			rResource.offsetMax = Vector2.zero;

			return gpResource;
		}

		/// <summary>
		/// Instantiates a card info popup for <see cref="CardDescriptionPopup"/>
		/// </summary>
		/// <returns>The popup script reference</returns>
		public static CardDescriptionPopup InstantiateCardInfoPopup( RectTransform parent, CardsDeckEnum cardId )
		{
            if( parent == null )
            {
                parent = getRootCanvasTransform();

                if( parent == null )
                {
                    return null;
                }
            }
            
			var prefab = Resources.Load<RectTransform>( "Popups/Popup_CardDescription" );
            var rResource = UnityEngine.Object.Instantiate<RectTransform>( prefab );
			var gpResource = rResource.GetComponentInChildren<CardDescriptionPopup>();
            gpResource.PopulateUI( cardId, true );

			rResource.SetParent( parent );
			rResource.localScale = Vector3.one;
			rResource.localPosition = Vector3.zero;
			rResource.offsetMin = Vector2.zero;
			rResource.offsetMax = Vector2.zero;

			return gpResource;
		}

		/// <summary>
		/// Instantiates an unlocked upgrade popup for <see cref="CardDescriptionPopup"/>
		/// </summary>
		/// <returns>The popup script reference</returns>
		public static CardDescriptionPopup InstantiateUnlockedUpgradePopup( RectTransform parent, Upgrades unlockedUpgrade )
		{
			var prefab = Resources.Load<RectTransform>( "Popups/Popup_Upgrade" );
			var rResource = UnityEngine.Object.Instantiate<RectTransform>( prefab );
			var gpResource = rResource.GetComponentInChildren<CardDescriptionPopup>();
			gpResource.PopulateUI( (CardsDeckEnum)( 100 + ( (int)unlockedUpgrade ) ), false );

			rResource.SetParent( parent );
			rResource.localScale = Vector3.one;
			rResource.localPosition = Vector3.zero;
			rResource.offsetMin = Vector2.zero;
			rResource.offsetMax = Vector2.zero;

			return gpResource;
		}
		#endregion

		#region Missions

		/// <summary>
		/// Instantiates the mission dedicated background
		/// </summary>
		/// <returns>The instantiated background transform.</returns>
		public static RectTransform InstantiateMissionBackground( int missionIndex )
		{
			var prefab = Resources.Load<RectTransform>( "Prefabs/Missions/Backgrounds/MissionBackground_" + missionIndex );
			return UnityEngine.Object.Instantiate<RectTransform>( prefab );
		}

		/// <summary>
		/// Gets the reference to the custom interface interaction for the given mission line
		/// </summary>
		/// <returns>The prefab reference</returns>
		public static RectTransform GetPrefabRef_PTBCustomPanel()
		{
			return Resources.Load<RectTransform>( string.Format("{0}/{1}", ABPTB_Path, String.Format( ABPTB_Template_Panel, DataLayer.Session.CurrentMissionId, DataLayer.Session.CurrentChapter ) ) );
		}

		/// <summary>
		/// Gets the reference to the custom interface interaction for the given mission line
		/// </summary>
		/// <returns>The prefab reference</returns>
		public static RectTransform GetPrefabRef_PTBCustomPanel( int missionIndex, int chapterIndex )
		{
			return Resources.Load<RectTransform>( string.Format("{0}/{1}", ABPTB_Path, String.Format( ABPTB_Template_Panel, missionIndex, chapterIndex ) ) );
		}

		/// <summary>
		/// Gets the reference to the custom tabbed interface interaction for the given mission line
		/// </summary>
		/// <returns>The prefab reference</returns>
		public static RectTransform GetPrefabRef_PTBCustomTab()
		{
			return Resources.Load<RectTransform>( string.Format("{0}/{1}", ABPTB_Path, String.Format( ABPTB_Template_Tab, DataLayer.Session.CurrentMissionId, DataLayer.Session.CurrentChapter )));
		}

		/// <summary>
		/// Gets the reference to the custom tabbed interface interaction for the given mission line
		/// </summary>
		/// <returns>The prefab reference</returns>
		public static RectTransform GetPrefabRef_PTBCustomTab( int missionIndex, int chapterIndex )
		{
			return Resources.Load<RectTransform>( string.Format( "{0}/{1}", ABPTB_Path, String.Format( ABPTB_Template_Tab, missionIndex, chapterIndex )));
		}

		#endregion

		#region SuddenEvents

		/// <summary>
		/// Gets the reference to a sudden event for a specified event id
		/// </summary>
		/// <returns>The prefab reference</returns>
		public static SuddenEventBasicScreen GetPrefabRef_SuddenEvent( EventId abEventId )
		{
			return Resources.Load<SuddenEventBasicScreen>( "SuddenEvents/" + abEventId );
		}

		/// <summary>
		/// Gets the reference to a sudden event for a specified event id and direction (north, east, west, south)
		/// </summary>
		/// <returns>The prefab reference</returns>
		public static SuddenEventBasicScreen GetPrefabRef_SuddenEvent( EventId abEventId, string cardinalDirection )
		{
			return Resources.Load<SuddenEventBasicScreen>( "SuddenEvents/" + abEventId + cardinalDirection );
		}

		#endregion

		#region Cards

		/// <summary>
		/// Gets the reference to a token prefab for a specified card id
		/// </summary>
		/// <returns>The prefab reference</returns>
		public static RectTransform GetPrefabRef_Token( CardsDeckEnum tokenId )
		{
			return Resources.Load<RectTransform>( "Prefabs/Tokens/" + tokenId.ToString() );
		}

		/// <summary>
		/// Gets the reference to an upgrade prefab for a specified upgrade id
		/// </summary>
		/// <returns>The prefab reference</returns>
		public static RectTransform GetPrefabRef_Upgrade( CardsDeckEnum upgradeId )
		{
			return Resources.Load<RectTransform>( "Prefabs/Upgrade/" + upgradeId.ToString() );
		}

		#endregion

		#region Inputs

		public enum InputConfiguration
		{
			Range,		// 0-5 //
			Check,		// 0-1 //
			CheckCustom	// key //
		}

		/// <summary>
		/// Instantiates the input configuration.
		/// </summary>
		/// <returns>The rect reference.</returns>
		/// <param name="config">Configuration.</param>
		public static RectTransform InstantiateInputConfiguration( InputConfiguration config )
		{
			return UnityEngine.Object.Instantiate<RectTransform>( Resources.Load<RectTransform>( "Prefabs/Components/InputSlotContent_" + config ) ); 
		}

		#endregion

		#region Sprites

		/// <summary>
		/// Utility yto append together the path for a sprite asset
		/// </summary>
		private struct SpritesResources
		{
			public const string PathTemplateFormat	= "Sprites/{0}/{1}";

			public const string SECTION_MENU        = "Menu";
			public const string SECTION_GAMEPLAY    = "Gameplay";
		}

		/// <summary>
		/// Gets the sprite for a level island by id
		/// </summary>
		/// <returns>The island sprite</returns>
		/// <param name="islandIndex">Island index</param>
		public static Sprite GetSprite_Island( int islandIndex )
		{
			return Resources.Load< Sprite >( String.Format( SpritesResources.PathTemplateFormat, SpritesResources.SECTION_MENU, "isola_" + islandIndex ) );
		}
		
		/// <summary>
		/// Gets the sprite for a mission thumb (map screen) by id
		/// </summary>
		/// <returns>The thumb sprite</returns>
		/// <param name="missionIndex">Mission index</param>
		public static Sprite GetSprite_MissionThumb( int missionIndex )
		{
			return Resources.Load< Sprite >( String.Format( SpritesResources.PathTemplateFormat, SpritesResources.SECTION_MENU, "mission_brief_thumbs/" + "mission_brief_thumb_" + missionIndex ) );
		}
		
		/// <summary>
		/// Gets the sprite for a multiplayer game loading image, by mission id
		/// </summary>
		/// <returns>The thumb sprite</returns>
		/// <param name="missionIndex">Mission index</param>
		public static Sprite GetSprite_MissionLoading( int missionIndex )
		{
			return Resources.Load< Sprite >( String.Format( SpritesResources.PathTemplateFormat, SpritesResources.SECTION_MENU, "mission_brief_loading/" + "mission_brief_loading_" + missionIndex ) );
		}

		/// <summary>
		/// Gets the sprite for a card image by card full id
		/// </summary>
		/// <returns>The card image sprite</returns>
		/// <param name="cardId">Card full id</param>
		/// <param name="loadThumb">If set to <c>true</c> loads a thumbanil instead of the hi res version.</param>
		public static Sprite GetSprite_CardImage( CardsDeckEnum cardId, bool loadThumb = false )
		{
			return Resources.Load< Sprite >( String.Format( "{0}/{1}", String.Format( SpritesResources.PathTemplateFormat, SpritesResources.SECTION_GAMEPLAY, "Cards" ), ( loadThumb ? "carte_thumb" : "carte" ) + "_" + cardId.ToString() ) );
		}

		/// <summary>
		/// Gets the sprite collection for a tabbed interface button, by button id
		/// </summary>
		/// <returns>The icon collection</returns>
		public static Sprite[] GetSpritesCollection_TabIcon( TabPageControllerGraphic.ButtonIcon icon )
		{
			var sCollection = new Sprite[ 3 ];

			sCollection[ 0 ] = Resources.Load< Sprite >( String.Format( "{0}/{1}", String.Format( SpritesResources.PathTemplateFormat, SpritesResources.SECTION_GAMEPLAY, "TabsIcons" ), "icon_" + icon.ToString() ) );
			sCollection[ 2 ] = Resources.Load< Sprite >( String.Format( "{0}/{1}", String.Format( SpritesResources.PathTemplateFormat, SpritesResources.SECTION_GAMEPLAY, "TabsIcons" ), "icon_" + icon.ToString() + "_active" ) );

			sCollection[ 1 ] = sCollection[ 0 ];

			return sCollection;
		}

		/// <summary>
		/// Gets the sprite for a user input prompt by button id
		/// </summary>
		/// <returns>The ser input sprite</returns>
		/// <param name="inputKey">Input key</param>
		public static Sprite GetSprite_UserInput( string inputKey )
		{
			return Resources.Load< Sprite >( String.Format( "{0}/{1}", String.Format( SpritesResources.PathTemplateFormat, SpritesResources.SECTION_GAMEPLAY, "UserInputs" ), "userInputIcon_" + inputKey ) );
		}

		/// <summary>
		/// Gets the sprite for war the king of pirates based on the player index
		/// </summary>
		/// <returns>The sprite for king of pirates</returns>
		/// <param name="spriteIndex">0 - human player, 1 - blackbeard  </param>
		public static Sprite GetSprite_KingOfPirates( int spriteIndex )
		{
			if( spriteIndex == 0 )
			{
				return Resources.Load< Sprite >( String.Format( SpritesResources.PathTemplateFormat, SpritesResources.SECTION_GAMEPLAY, "TheKingOfPirates/player" ) );
			}else
			{
				return Resources.Load< Sprite >( String.Format( SpritesResources.PathTemplateFormat, SpritesResources.SECTION_GAMEPLAY, "TheKingOfPirates/barbanera" ) );
			}
		}

		#endregion

        #region Popup Prefabs
        /// <summary>
        /// Utility to assemble all popup prefabs paths
        /// </summary>
        private struct PopupsResources
        {
            public const string Credits = "Popups/Popup_Credits";
            public const string Binary = "Popups/Popup_Binary";
            public const string CardDescription = "Popups/Popup_CardDescription";
            public const string Upgrade = "Popups/Popup_Upgrade";
            public const string MissionBrief = "Popups/Popup_MissionBrief";
        }
        #endregion

    }
	#endregion
	#region Session and Campaign
	public static class Session
	{
		#region Mission

		public static int CurrentMissionId { get; set; }

		/// <summary>
		/// Defines which chapter the game is currently addressing.
		/// </summary>
		/// <value>
		/// The current level [0, 1, 2]
		/// </value>
		public static int CurrentChapter { get; set; }

		public static MissionData GetCurrentMissionData()
		{
			return Resources.Load< MissionData >( "ScriptableObjects/_Missions/Mission_" + DataLayer.Session.CurrentMissionId );
		}

		public static void StartMission( int missionIndex )
		{
			DataLayer.Session.CurrentMissionId = missionIndex;
			DataLayer.Session.CurrentChapter = 0;
			
			if( missionIndex == (int)Missions.TheKingOfPirates )
			{
				TheKingOfPirates.BlackBeardVotes = 0;
				TheKingOfPirates.PlayersVotes = 0;
				TheKingOfPirates.PlayerFame = 0;
				TheKingOfPirates.BlackBeardFame = 0;
			}
		}

		#endregion

		public static class TheKingOfPirates
		{
			public static int BlackBeardVotes { get; set; }
			public static int PlayersVotes { get; set; }

			public static int BlackBeardFame { get; set; }
			public static int PlayerFame { get; set; }
		}
	}

	// Campaign data will be updated by missions completed //
	public static class Campaign
	{
		public static int TotalScore { get; set; }

		private const string currentCampaingKey = "AB_CC";
		public static ABCampaign currentCampaign;
		
		/// <summary>
		/// Creates a new campaign and storing it in the single stream buffer (call SaveCurrentCampaign to save it to a slot)
		/// </summary>
		public static void NewCampaign()
		{
			PlayerPrefs.DeleteKey(currentCampaingKey);
			currentCampaign = new ABCampaign( System.Enum.GetNames( typeof( Missions ) ).Length );
		}
		
		/// <summary>
		/// Loads the campaign at a specified slot, and writes its contents to the single stream buffer
		/// </summary>
		/// <param name="campaignSlot">index of the campaign slot to load</param>
		public static bool LoadCampaign(int campaignSlot=0)
		{
			string encodedCampaign = PlayerPrefs.GetString( currentCampaingKey, string.Empty );
			if( string.IsNullOrEmpty( encodedCampaign ) )
			{
				return false;
			}
			
			byte[] data = Convert.FromBase64String( encodedCampaign );
			IFormatter formatter = new BinaryFormatter();
			
			using(MemoryStream stream = new MemoryStream( data ))
			{
				stream.Seek(0, SeekOrigin.Begin);
				currentCampaign = (ABCampaign)formatter.Deserialize(stream) ;
				currentCampaign.LoadScores();
			}
			return currentCampaign != null;
		}
		
		
		/// <summary>
		/// Serializes the current campaign in the specified slot.
		/// </summary>
		/// <param name="campaignSlot">index of the campaign slot to load</param>
		public static void SaveCurrentCampaign(int campaignSlot=0)
		{
			if (currentCampaign != null)
			{
				IFormatter formatter = new BinaryFormatter();
				using (MemoryStream stream = new MemoryStream())
				{
					formatter.Serialize(stream, currentCampaign);
					stream.Flush();
					stream.Position = 0;
					PlayerPrefs.SetString( currentCampaingKey, Convert.ToBase64String(stream.ToArray()) );
				}
			}
		}
		
		
		public static bool CurrentCampaignMissionEnded(int mission, int difficulty, bool completed, int score)
		{
			if (currentCampaign != null)
			{
				bool res = false;
				if (currentCampaign.currentMission == mission)
				{
					if (completed)
					{
						currentCampaign.currentMission++;
						res = true;
					}
				}
				
				res = currentCampaign.UpdateScore(mission, difficulty, score);
				
				SaveCurrentCampaign(0);
				return res;
			}
			return false;
		}
		
		public static int CurrentMission()
		{
			if (currentCampaign != null)
				return currentCampaign.currentMission;
			return -1;
		}
		
		public static void SetCurrentMission(int missionIndex)
		{
			if (currentCampaign == null && !LoadCampaign(0))
				NewCampaign();

			currentCampaign.currentMission = missionIndex;
			SaveCurrentCampaign(0);
		}
	}
	#endregion
}
