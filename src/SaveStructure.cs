using System.Reflection;
using System.Collections.Generic;

/// <summary>
/// The save data of one profile (GameItems) and its parts, written with XmlSerializer: public
/// fields and parameterless constructors only. Strings start as string.Empty, since callers test
/// them against it.
/// </summary>
public class SaveStructure
{
	public class GameItems
	{
		public string userName = string.Empty;
		public string lastScene = string.Empty;		// "Scene N" or "MiniGame Soup"; empty until the intro is done
		public int gameLevel;						// 0 normal, 1 hard
		public string itemCollected = string.Empty;	// inventory, a comma list of "item_x"
		public string task = string.Empty;			// objectives as "text,InProgress|Done" pairs
		public ItemStates itemState = new ItemStates();
		public HogState[] hogState = new HogState[20];		// indexed by HOG.whichHOG (0..19)
		public MiniGameState miniGameState = new MiniGameState();
		public bool[] tutoDone = new bool[14];				// tutorial n at n-1; 15 and up share 14
		public bool[] journalPicAvailable = new bool[18];	// UpdateJournal(idx), idx up to 17
		public List<string> hintRemoved = new List<string>();	// HintSystem keys done, left out of the table
		
		public bool firstTimeScene3 = true;
		public bool firstTimeScene13 = true;
		public bool triggerPaperScene1;
		public bool triggerPocketWatchFallScene10;
		public bool triggerTask14;
		public bool triggerDialogHans1Scene33;
		public bool triggerDialogHansForSoupScene33;
		public bool triggerAnnie1FlashBackScene40;
		public bool udGeserBantalScene40;
		public string udPlayMovieScene48 = string.Empty;
		public string MovieScene61 = string.Empty;			// "the_fact", "ending", "ending2"
		public bool alreadyGotBulbForLampScene62;
		public bool finishMGThrowingCrow;
		public bool isFinishedMGCrowForHint;
		public bool isTask3Finished;
		public bool isTask25Triggered;
		public bool isAlreadyPlayMovieOldButler;
		public bool isAlreadyPlayMovieTheFact;
		public bool isAlreadyPlayMovieEnding1;
		public bool isAlreadyPlayMovieEnding2;
		
		public GameItems()
		{
			for(int i = 0; i < hogState.Length; i++)
				hogState[i] = new HogState();
		}
	}
	
	/// <summary>
	/// One record per inventory item; every record starts Remained with an empty useFor.
	/// </summary>
	public class ItemStates
	{
		public state cutter, carKey, carKey2, rag, wrench, leatherSeat, wrenchRag, blacktape,
			emptyOilCan, chair, lantern, matches, candleWithHolder, chiselBlade, chiselHandle,
			superGlue, chisel, fishingRod, batteries, flashlight, flashlightWithBatteries, gardenShear,
			gloves, gardenShearWithGloves, glassCutter, diamond, glassCutterWithDiamond, glove,
			screwdriver, screwdriverWithGlove, mouseTrap, mouseTrapWithCheese, mouseTrapWithMouse, rake,
			twig, twigWithRake, hutKey, firewood1, firewood2, firewood3, firewood4, cauldron, mitten,
			gasoline, brokenBucket, emptyBucket, waterBucket, pliers, nails, nails2, cheese, oilcan,
			hammer, wood, handkerchief, iodine, mansionMainDoorKey, crowbar, boot, fishingNet, hammer2,
			bulb, bugspray, blacktape2, pocketWatch, hammer3, hammer4, hammer5, matches2, matches3,
			matches4, matches5, firepoker, woodBucket, woodBucketWithSand, knife, wallscraper, doorKnob,
			ironbrush, pocketWatchClean, pocketWatchClean2, photograph, rock1, rock2, rock3, paperclip,
			tincan, basket, bowl, emptypot, rope, knife2, axe, dullaxe, rubberbelt, treadle, scoop,
			padlockKey, tomatoSoup, seasoning, potwithwater, gardenShearWithGloves2, tomatoes, carrots,
			knife3, files, branch, bulb2, wire, wirecutter, board1, board3, board4, board5,
			paperclipbended, hairpin, tongs, tongs2, meat, stamp, sedativepills, sedativepowder, pencil,
			codeBox1, codeBox2, codeBlank, codePaper, musicsheet1, pianokey1, sedativemeat,
			palleteKnife, pianokey2, pianokey3, musicsheet2, casketkey, nails3, slicedcarrot,
			slicedtomato, box;
		
		public ItemStates()
		{
			state empty = new state();
			empty.useFor = string.Empty;
			foreach(FieldInfo field in typeof(ItemStates).GetFields())
				field.SetValue(this, empty);
		}
	}
	
	/// <summary>
	/// One hidden-object game: its stage (0 or 1), the per-stage comma lists, and the spare pool.
	/// </summary>
	public class HogState
	{
		public int stage;
		public string allItem = string.Empty;
		public string[] remaining = { string.Empty, string.Empty };
		public string[] listItem = { string.Empty, string.Empty };
		public string[] multipleObjectDone = { string.Empty, string.Empty };
		public string[] puzzleObjectDraggingDone = { string.Empty, string.Empty };
		public string[] puzzleObjectDone = { string.Empty, string.Empty };
		public string[] puzzleObjectHide = { string.Empty, string.Empty };
	}
	
	/// <summary>
	/// Found pieces of the mini-games, as comma lists of object names.
	/// </summary>
	public class MiniGameState
	{
		public string bug = string.Empty;
		public string vegetables = string.Empty;
	}
}
