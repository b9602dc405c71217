/*
 * Registers a small, fixed test adventure through static fluent builders: config values, three
 * actors, two goals, their script elements and script content. Action names come from the AC_
 * string constants, and goals, positions and content are linked only by matching id strings.
 * Renaming any id means updating every string that refers to it.
 */
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class SetupAdventureTestCommand : EventCommand
	{
		//Command name literals
		public static string AC_FOCUS 			= "focus";
		public static string AC_FOLLOW 			= "follow";
		public static string AC_LOOK_AT 		= "look_at";
		public static string AC_DELAY 			= "delay";
		public static string AC_UNFOLLOW 		= "unfollow";
		public static string AC_CHOICE 			= "input_choice";
		public static string AC_WORDSCRAMBLE 	= "input_wordscramble";
		public static string AC_ITEM_TRIG 		= "item_pickup_trigger";
		public static string AC_NAVIGATE 		= "navigate";
		public static string AC_PROMPT 			= "prompt";
		public static string AC_CORRECTION 		= "prompt_correction";
		public static string AC_SPAWN_ITEM 		= "spawn_item";
		public static string AC_RHYTHM 			= "rhythm";
		public static string AC_SYS_MSG 		= "system_message";
		public static string AC_PLAY_ANIM 		= "play_animation";
		public static string AC_DUMMY 			= "dummy";
		public static string AC_INVENTORY		= "inventory_choice";
		public static string AC_MENU			= "menu";
		public static string AC_HIGHLIGHT		= "highlight";
		public static string AC_FEEDBACK		= "feedback";
		public static string AC_SORTING			= "input_sorting";


		/// <summary>
		/// Condition text that tests whether the bracketed LAST_CORRECT_ANSWER value is false. The
		/// next constant is the bracketed token for the last incorrect answer's index.
		/// </summary>
		public static string LAST_INCORRECT_CONDITION = "[LAST_CORRECT_ANSWER]==false";
		public static string LAST_INCORR_IDX = "[LAST_INCORRECT_ANSWER_INDEX]";

		public override void Execute()
        {
            //ConfigModel
            ConfigDataVO.ID    ( "first_goal" )        .Value( "first_convo" );
            // These actor ids must match the `ActorVO` ids below, and `first_goal` must match a
            // `GoalVO` id.
            ConfigDataVO.ID    ( "player_actor" )      .Value( "PLAYER" );
            ConfigDataVO.ID    ( "companion_actor" )   .Value( "COMPANION" );
            ConfigDataVO.ID    ( "player_appearance_male" )  .Value( "caucasian_male1" );
            ConfigDataVO.ID    ( "player_appearance_female" ).Value( "caucasian_female1" );
            ConfigDataVO.ID    ( "use_native_goals" )   .Value( true );
            ConfigDataVO.ID    ( "play_rhythm_first" )  .Value( false );
            ConfigDataVO.ID    ( "avatar_run_distance" )        .Value( 30 );
            
            //Required Actors
	        ActorVO.ID( "PLAYER" )	.Position( "loc1" )	.Name( "Player" )	.Gender( "male" )	.Appearance( "caucasian_male1" ).AppearanceAlternative("caucasian_female1");
			// Positions are written as slot@location, for example "middle@loc1", which is the
			// middle slot of loc1. Bare "loc1" names a location with no slot.
			ActorVO.ID( "COMPANION" )	.Position( "middle@loc1" )	.Name( "Companion" )	.Gender( "female" ).Appearance( "caucasian_female1" );
			ActorVO.ID( "PERSON1" )	.Position( "loc8" )	.Name( "Person" )								.Gender( "male" )	.Appearance( "caucasian_male1" );
         
			//TEST GOAL List
			GoalVO.ID( "first_convo" )	.NameNative( "First conversation" ) .Location( "loc1" )    .Cast( "PLAYER(loc1),COMPANION(middle@loc1)" );
			GoalVO.ID( "second" )		.NameNative( "second" )				.Location( "loc2" )    .Cast( "PLAYER(loc2),COMPANION(middle@loc2),PERSON1(left@loc2)" );  
          
            //first_convo
			ScriptElementVO.Goal( "first_convo" ).Actor( "COMPANION" ).Action( AC_PLAY_ANIM ).Param( "shaking_hands" )
                                                                        .Param( "COMPANION" )
                                                                        .Param( true );

            // "yo@ScriptContent" points to the `ScriptContentVO` with id "yo" below, which says
            // "Hello, [PLAYER_NAME]!"
            ScriptElementVO.Goal( "first_convo" ).Actor( "COMPANION" ).Action( AC_PROMPT ).Param( "yo@ScriptContent" );
           
            // These navigate steps move COMPANION and PERSON1 to the same positions that the goal
            // "second" casts them in.
            ScriptElementVO.Goal( "first_convo" ).Actor( "COMPANION" ).Action( AC_NAVIGATE ).Param( "middle@loc2" );
            ScriptElementVO.Goal( "first_convo" ).Actor( "PERSON1" ).Action( AC_NAVIGATE ).Param( "left@loc2" );
            
            //second
            ScriptElementVO.Goal( "second" ).Actor( "COMPANION" ).Action( AC_PROMPT ).Param( "hello@ScriptContent" );
            
            //ScriptContent Examples;
            ScriptContentVO.ID( "yo" ).TextIL( "Hello, [PLAYER_NAME]!" );
            // "hello" is the content used by the goal "second", and it is addressed to COMPANION.
            ScriptContentVO.ID( "hello" ).TextIL( "Hello." ).AddresseeActor( "COMPANION" );
            ScriptContentVO.ID( "goodbye" ).TextIL( "Goodbye." ).AddresseeActor( "COMPANION" );
            
            ScriptContentVO.ID( "fine" ).TextIL( "Fine thanks." ).AddresseeActor( "COMPANION" );
            ScriptContentVO.ID( "dontKnow" ).TextIL( "I don't know." ).AddresseeActor( "COMPANION" );
            ScriptContentVO.ID( "thatWasWrong" ).TextIL( "Try again!" ).AddresseeActor( "COMPANION" );
        }
	}
}
