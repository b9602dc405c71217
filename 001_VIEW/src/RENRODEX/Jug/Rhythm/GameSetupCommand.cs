/*
 * Turns the loaded activity row in model.settings into game state, then starts the asset
 * downloads. Execute first dispatches hero-data processing. It then copies the settings into the
 * rhythm, background-scene, score and powerup models, sets flat ambient lighting, and registers
 * each vocabulary id with a button event. Only after every model is filled does it dispatch the
 * precache and download events, so the commands that handle them see final values such as the
 * background scene URL and the song and beats ids.
 */
using System;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using UnityEngine;
using DataModel = VIEW.RENRODEX.Jug.Common.IMiniGameDataModel;
using BackgroundSceneModel = VIEW.RENRODEX.Jug.Common.IBackgroundSceneModel;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class GameSetupCommand : EventCommand
	{
		public GameSetupCommand() : base()
		{
		}

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		[Inject]
		public IRhythmModel model { get; set;}

		[Inject]
		public IBackgroundSceneModel backgroundSceneModel { get; set;}

		[Inject]
		public IScoreModel scoreModel { get; set; }

		[Inject]
		public IObjectivesModel objectivesModel { get; set; }

		[Inject]
		public DataModel minigame { get; set; }

		[Inject]
		public IPowerupModel powerupModel { get; set; }

		//This command is fired when the rhythm sheets are loaded from the atlas and parsed
		//It is the main controller for alting everything else in unity
		public override void Execute()
		{
			//Process the hero data first !!! NOTE: This must always reside first!
			dispatcher.Dispatch(RhythmEvent.COMMAND_PROCESS_HERO_DATA);

			//Load all of the settings from the spreadsheet
			LoadModelSettings();
			// These loaders only copy values, so their order among themselves does not matter, but
			// all of them must run after hero-data processing and before the download dispatches
			// below.
			LoadScoreSettings();
			LoadRenderSettings();
			LoadPowerupSettings();

			//Setup the vocabulary
			VocabSetup();

			//Get the song setup
			string songID = model.settings.song;
			string beatsID = model.settings.beats;

			//Now, get the stuff that retrieves async assets on the fly and init those
			//This includes downloading the music and beatmaps
			dispatcher.Dispatch(RhythmEvent.COMMAND_PRECACHE_VOICE); 
			// Voice precaching walks model.ids, so it must come after VocabSetup has filled that
			// list.
			dispatcher.Dispatch(RhythmEvent.COMMAND_PRECACHE_OBJECTS);
			
			//Get background scene
			dispatcher.Dispatch("COMMAND_DOWNLOAD_BACKGROUND_SCENE");
			// Each download payload is a two-element array: the event name first, then the id to
			// fetch.
			dispatcher.Dispatch(RhythmEvent.COMMAND_DOWNLOAD_MUSIC, new string[] { RhythmEvent.COMMAND_DOWNLOAD_MUSIC, songID });
			dispatcher.Dispatch(RhythmEvent.COMMAND_DOWNLOAD_BEATS, new string[] { RhythmEvent.COMMAND_DOWNLOAD_BEATS, beatsID });
		}

		private void VocabSetup()
		{
			String ids_at_vocab;
			// A non-empty parameters string on the mini-game data model overrides the
			// spreadsheet's vocabulary list.
			if (!String.IsNullOrEmpty(minigame.parameters)) {
				ids_at_vocab = minigame.parameters;
			} else {
				ids_at_vocab = model.settings.ids_at_vocab;
			}
			// Example: "cat, dog,,sun" splits into "cat", " dog" and "sun", because the empty
			// middle entry is dropped, and each piece is trimmed before it is added.
			var vocab = ids_at_vocab.Split(new string[]{","}, StringSplitOptions.RemoveEmptyEntries);
			foreach (var id in vocab)
			{
				AddVocab(id.Trim());
			}
		}

		/// <summary>
		/// model.ids is the list PrecacheVoiceCommand walks to request voice clips, and the button
		/// event carries the bare id.
		/// </summary>
		private void AddVocab(string id)
		{
			model.ids.Add(id);
			dispatcher.Dispatch(RhythmEvent.COMMAND_ADD_BUTTON, id);
		}

		private void LoadScoreSettings()
		{
			// Five score thresholds in star order; RhythmEndCommand and RhythmStatsCommand count
			// how many of them, from the first, the final score reaches.
			scoreModel.stars = new int[] {
				model.settings.star_points_1,
				model.settings.star_points_2,
				model.settings.star_points_3,
				model.settings.star_points_4,
				model.settings.star_points_5
			};

			scoreModel.maxHealth = model.settings.max_health;
			scoreModel.healthPerCorrect = model.settings.health_per_correct;
			scoreModel.maxCombo = model.settings.max_multiplier;
			scoreModel.minCombo = model.settings.min_multiplier;
			scoreModel.damagePerSkip = model.settings.damage_per_skip;
			scoreModel.damagePerMiss = model.settings.damage_per_miss;
			scoreModel.damagePerWrong = model.settings.damage_per_wrong;
			scoreModel.comboLossPerSkip = model.settings.multiplier_loss_skip;
			scoreModel.comboLossPerMiss = model.settings.multiplier_loss_miss;
			scoreModel.comboLossPerWrong = model.settings.multiplier_loss_wrong;
			scoreModel.maxPoints = model.settings.max_points_correct;
			scoreModel.minPoints = model.settings.min_points_correct;
			scoreModel.consecutiveUpgrade = model.settings.multipler_upgrade_count;

			//Init the score model
			scoreModel.combo = scoreModel.minCombo;
			scoreModel.health = scoreModel.maxHealth;
			scoreModel.score = 0;
		}

		private void LoadModelSettings()
		{
			model.hitWindow = model.settings.hit_window;
			model.reverseMode = model.settings.reverse;
			model.straightTextMode = model.settings.text;
			model.straightImageMode = model.settings.image;
			model.duckMusicVolume = model.settings.ducked_music_volume;
			model.maxMusicVolume = model.settings.max_music_volume;
			model.extendFinalVolley = model.settings.extend_final_volley;
			model.roundRobinVolleys = model.settings.round_robin_subjects;
			model.seed = model.settings.seed;
			model.vocabVolleyCount = model.settings.vocab_volley_count;
			model.vocabTrainingCount = model.settings.vocab_training_count;
			model.vocabSubjectPercent = model.settings.vocab_subject_percent;
			model.streamVisibleWindow = model.settings.stream_visible_window;
			model.pitch = model.settings.pitch;
			model.lipSync = model.settings.lip_sync;
			model.tutorial = model.settings.tutorial;
			model.tutorialForce = model.settings.force_tutorial;
			model.showHealthBar = model.settings.show_health_bar;
			model.showMultplier = model.settings.show_multplier;
			model.showScore = model.settings.show_score;
			model.showSubject = model.settings.show_subject;

			// These background fields must be set before COMMAND_DOWNLOAD_BACKGROUND_SCENE is
			// dispatched later in Execute.
			backgroundSceneModel.backgroundColor = model.settings.background_color;
			backgroundSceneModel.backgroundImageUrl = model.settings.background_image;
			backgroundSceneModel.backgroundImageTint = model.settings.background_image_tint;
			backgroundSceneModel.backgroundSceneURL = model.settings.background_scene;
		}

        /// <summary>
        /// Overrides the scene's ambient lighting with a flat grey of 0.2 per channel at intensity
        /// 1; RhythmQuitCommand restores the settings that RhythmStartCommand saved.
        /// </summary>
        private void LoadRenderSettings()
		{
			//Make this very bright
			Color color = new Color( 0.2f, 0.2f, 0.2f );
			RenderSettings.ambientEquatorColor = color;
			RenderSettings.ambientGroundColor = color;
			RenderSettings.ambientIntensity = 1;
			RenderSettings.ambientLight = color;
			// In Flat mode Unity lights the scene from the sky colour alone; the equator and
			// ground colours only matter in trilight mode.
			RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
			RenderSettings.ambientSkyColor = color;
		}

		private void LoadPowerupSettings()
		{
			powerupModel.enablePowerups = model.settings.enable_powerups;
			powerupModel.allCorrectLength = model.settings.swap_powerup_length;
			powerupModel.immortalLength = model.settings.shield_powerup_length;
			// Sets the starting supply for each powerup type; the lengths above are added to a
			// start time when a powerup fires, as ImmortalPowerupCommand does with immortalLength.
			powerupModel.Set(Powerup.ALL_CORRECT, model.settings.swap_powerup_supply);
			powerupModel.Set(Powerup.IMMORTALITY, model.settings.shield_powerup_supply);
		}

	}
}
