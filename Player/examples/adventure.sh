#!/bin/bash
# Plays the sample adventure from the README's start: the map, the adventure launched from its
# confirm popup, goal meet_guide (prompt; choice answered wrong, the retry prompt, then right;
# word scramble built and submitted), the walk to goal market (the game engages the goal on
# arrival), its prompt, the basket put on the stall (spawn_item), the sorting (one word dropped in
# the wrong category: answered wrong), the goodbye prompt, the reward popup, back to the map
# (progress saved: the activity complete, both goals done, the quest's steps done; the first
# completion moves the map on to the adventure's pronunciation, which it starts). The conversation
# UI logs "Shown: NAME" for each word it puts up (press NAME); the subtitles ("Subtitle: ...") and
# the word meter ("Word meter word: ...", "Word meter Ones: N") are logged too.
# Run from the repository root with a fresh profile (the save lives under $HOME):
#   export HOME=$(mktemp -d); bash Player/examples/adventure.sh | dotnet run --project Player --no-build
sleep 10; echo "start Map"; sleep 4; echo "award_energy 5"; echo "map_confirm adv_1"; sleep 2
echo "press go_now"; sleep 6
echo "goal meet_guide"; sleep 3; echo "show_goal_id"
echo "press adv_prompt_ok"; sleep 2; echo "show_goal_id"
# The choice: button 2 is a wrong answer (the answers are not shuffled: 1 is right).
echo "press adv_answer_2"; sleep 3; echo "show_goal_id"
echo "press adv_prompt_ok"; sleep 2; echo "show_goal_id"
echo "press adv_answer_1"; sleep 3; echo "show_goal_id"
# The word scramble: a wrong order, cleared, then the right one.
echo "press ws_name"; echo "press ws_My"; echo "press ws_clear"
echo "press ws_My"; echo "press ws_name"; echo "press ws_is"; echo "press ws_Sam"; echo "press ws_submit"; sleep 3
echo "show_goal_id"
# Goal market: the player walks there (20 m).
sleep 14; echo "show_goal_id"
echo "press adv_prompt_ok"; sleep 2; echo "show_goal_id"
# The sorting: pick a word up, drop it on a place; chair (a distractor) in fruit is wrong.
echo "press sort_apple"; echo "press sort_to_fruit"
echo "press sort_pear"; echo "press sort_to_fruit"
echo "press sort_red"; echo "press sort_to_colour"
echo "press sort_green"; echo "press sort_to_colour"
echo "press sort_chair"; echo "press sort_to_fruit"
echo "press sort_submit"; sleep 3; echo "show_goal_id"
echo "press adv_prompt_ok"; sleep 3
# The run's score (each question counts its first answer): the choice and the sorting wrong, the scramble right.
echo "print_var progress.activities.adv_1.ACCURACY.total_wrong"; echo "print_var progress.activities.adv_1.ACCURACY.total_correct"
echo "press adv_reward_map"; sleep 8
echo "print_var progress.activities.adv_1.complete"; echo "print_var progress.activities.adv_1.goals_completed"
echo "print_var progress.effects.lastPlayed"; sleep 2
