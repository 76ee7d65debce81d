using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Xml.Serialization;
using UnityEngine.UI;

namespace VELRALIX
{
    // Description: Parses a file to create dynamic game events
    public class GameEventParser
    {
       

        /// <summary>
        /// Speaker used for {trigger} animations and for plain text with no ::name:: prefix. As a
        /// field it survives between calls, so a narration line after ::Bob::Hi is still spoken by
        /// Bob. Every ::name:: marker replaces it, and a name missing from DialoggerActors sets it
        /// to null. It falls back to the player only while it is null.
        /// </summary>
        public Actor currentActor;
        /// <summary>
        /// Its ExecutionCount drives the [n], [n-], [n+] and [n^] tags; while it is null those tags
        /// are only stripped from the text. It is also made cutscene owner by ExitZoom and handed
        /// to the ExecuteAction, WalkTo and MoveActorToRoom events.
        /// </summary>
        public Actions callerAction;
        /// <summary>
        /// Touched only by the &lt;Break()&gt; command, which sets its Break flag.
        /// </summary>
        public GameEvent callerEvent;
        /// <summary>
        /// Passed to Utilities.ReplaceVariables for %variable expansion, and its UniqueName
        /// replaces a leading THIS argument of a command.
        /// </summary>
        public BaseObject callerBaseObject;

        // IF after conditionals
        string lastConditionalType;
        string lastConditionalRegex;
        string lastConditionalMessage; // Complete Event text line
        /// <summary>
        /// Quest tag matches of the most recent line that did not repeat a test. [==], [!=] and
        /// [else] lines evaluate these again against the current quest data instead of reusing an
        /// earlier result.
        /// </summary>
        MatchCollection lastConditionalMatches;
        /// <summary>
        /// Both flags are rewritten at the start of every line from that line's count tag, so a
        /// repeat or an inversion applies to one line only.
        /// </summary>
        bool repeatLastConditional = false;
        bool invertLastConditional = false;
        /// <summary>
        /// Id from a [#...] tag of the current line, or empty when the line has none. It is passed
        /// to ISay only for ::name:: and plain-text speech, not for the &lt;Say(...)&gt; command.
        /// </summary>
        string speechID;



        public GameEventParser()
        {
        }

        /// <summary>
        /// Processes one script line and yields until all of its effects finish. skipSpeech still
        /// runs every tag and command but drops any text left at the end. Each step removes its
        /// tags from message, so later regexes see only what earlier steps left. Moving a step
        /// changes the meaning: variables, for example, must be expanded before the count and quest
        /// tags are matched so that %name can appear inside them.
        /// </summary>
        public IEnumerator IParseGameEvent(string message, bool skipSpeech = false)
        {
            #region Parser

            // Tested before Trim, so a line of only spaces is not caught here. Once trimmed it
            // reaches the quest step as empty text, replaces the stored quest matches with an
            // empty set, and then ends with nothing said.
            if (message.Length < 1)
            {
                Debug.Log("End of Parse ");
                yield break;
            }

            // Also checked before Trim, so only // in the first two characters marks a comment.
            // Such a line returns before any field is touched, so the stored quest matches and
            // speaker stay as they were.
            if (message[0] == '/' && message[1] == '/')
            {
                Debug.Log("Commented Line: " + message);
                yield break;
            }

            // Trimming here means tag removals further on can leave inner spaces but no outer ones
            // from the original text.
            message = message.Trim();

            //Get the SPEECH ID
            MatchCollection speechMatches = Regex.Matches(message, @"\[#(.*?)\]");
            // Only the first [#id] tag is used, and Replace drops every copy of that exact tag
            // text. For example, 'Hello [#a12]' leaves 'Hello ' with speechID 'a12'.
            if (speechMatches.Count > 0)
            {
                speechID = speechMatches[0].Groups[1].Value;
                message = message.Replace(speechMatches[0].Groups[0].Value, string.Empty);
            }
            else
            {
                // Cleared on every line so an id from an earlier line is never attached to a later
                // speech.
                speechID = string.Empty;
            }
            

            // Expand Vars
            MatchCollection varMatches = Regex.Matches(message, "%\\w+");
                // Variables are expanded before any tag is parsed, so %name tokens may appear
                // inside count, quest and command tags.
                // Only whole tokens are replaced, so %a leaves %ab alone.
                foreach (Match match in varMatches)
                {
                    // The evaluator form inserts the variable value literally, so a $ in the value
                    // is not read as a group reference. Each token is replaced with a lookahead,
                    // so %a leaves %ab alone.
                    message = Regex.Replace(message, Regex.Escape(match.Value) + @"(?!\w)", m => Utilities.ReplaceVariables(callerBaseObject, m.Value));
                }

                // Group 1 is a run count, ==, != or else in any case; group 2 keeps the last of
                // any +, ^ or - characters that follow. Only the first such tag in the line is
                // looked at. For example, [2+] gives '2' and '+', and [ELSE] gives 'ELSE' with no
                // suffix.
                MatchCollection countMatches = Regex.Matches(message, @"\[(\d+|!=|==|(?i)else)(\+|\^|\-)*\]");

                // [!=] and [else] re-test the previous line's quest tags with inverted logic,
                // while [==] re-tests them as they are. None of these three checks the execution
                // count.
                if (countMatches.Count > 0 && (countMatches[0].Groups[1].Value == "!=" || countMatches[0].Groups[1].Value.ToUpper() == "ELSE"))
                {
                    invertLastConditional = true;
                    repeatLastConditional = true;
                }
                else
                {
                    if (countMatches.Count > 0 && (countMatches[0].Groups[1].Value == "=="))
                    {
                        invertLastConditional = false;
                        repeatLastConditional = true;
                    }
                    else
                    {
                        // A plain count tag, or no count tag at all: the line will evaluate its
                        // own quest tags.
                        invertLastConditional = false;
                        repeatLastConditional = false;

                        // [n] with no suffix runs the line only while ExecutionCount equals n; for
                        // example, [2] with a count of 3 skips it. A skip returns before the
                        // actor, quest and command steps, so nothing else in the line happens.
                        if (callerAction != null && countMatches.Count > 0 && !countMatches[0].Groups[2].Success)
                        {
                            if (int.Parse(countMatches[0].Groups[1].Value) != callerAction.ExecutionCount)
                            {
                                Debug.Log("Conditional [x]: Execution count is : " + callerAction.ExecutionCount + "  and conditional is : " + countMatches[0].Groups[1].Value + " - Skipping line");
                                yield break;
                            }
                        }

                        // Conditional [x-] and [x+]
                        if (callerAction != null && countMatches.Count > 0 && countMatches[0].Groups[2].Success && countMatches[0].Groups[1].Success)
                        {
                            // [n-] runs while ExecutionCount is at most n, and [n+] while it is at
                            // least n. With n = 3 and a count of 3 both run; with a count of 4
                            // only [3+] runs.
                            if (countMatches[0].Groups[2].Value == "-" && callerAction.ExecutionCount > int.Parse(countMatches[0].Groups[1].Value))
                            {
                                Debug.Log("Conditional [x-]: Execution count is : " + callerAction.ExecutionCount + "  and its not less than : " + countMatches[0].Groups[1].Value + " - Skipping line");
                                yield break;
                            }
                            if (countMatches[0].Groups[2].Value == "+" && callerAction.ExecutionCount < int.Parse(countMatches[0].Groups[1].Value))
                            {
                                Debug.Log("Conditional [x+]: Execution count is : " + callerAction.ExecutionCount + "  and its not more than : " + countMatches[0].Groups[1].Value + " - Skipping line");
                                yield break;
                            }


                            // Conditional [x^]
                            if (countMatches[0].Groups[2].Value == "^")
                            {
                                // [n^] runs only when the count equals n, and then sets the count
                                // back to 0. For example, [3^] fires when the count reaches 3 and
                                // starts the count over for the next round.
                                if (callerAction.ExecutionCount == int.Parse(countMatches[0].Groups[1].Value))
                                {
                                    Debug.Log("Resetting Execution Count to 0.");
                                    callerAction.ExecutionCount = 0;
                                }
                                else
                                {
                                    Debug.Log("Conditional w/ reset [x^]: Execution cout is : " + callerAction.ExecutionCount + "  and conditional is : " + countMatches[0].Groups[1].Value + " - Skipping line");
                                    yield break;
                                }

                            }
                        }
                    }
                }




            // Removes the count tag text (every copy) whatever branch was taken, including when
            // callerAction is null and no count test ran.
            if (countMatches.Count > 0)
            {
                message = message.Replace(countMatches[0].Groups[0].Value, string.Empty);
            }

            // Set Actor

            MatchCollection ActorMatches = Regex.Matches(message, @"::(.*?)::"); // Finds :: Any text between :: 
            // Markers are not removed here, so the same ::name:: is read again by the speech step
            // at the end. With several markers the last one wins. With ::Bob(red)::, the name
            // looked up here is 'Bob(red)'.
            foreach (Match match in ActorMatches)
            {
                string ActorName = match.Groups[1].Value;
                Actor _actor;
                Defaults.ii.DialoggerActors.TryGetValue(ActorName, out _actor);
                currentActor = _actor;
            }


            // Check if Quest Conditional:: [&.P.questvar = continue]

            MatchCollection QuestMatches = null;


            // A repeat line before any line has stored a test reads its own tags, as any other line.
            if (repeatLastConditional && lastConditionalMatches != null)
            {
                // Reusing the stored collection means its tags are evaluated again against current
                // data, not remembered as passed or failed. Any =, +=, -= or .= tags among them
                // are therefore applied a second time.
                QuestMatches = lastConditionalMatches;
            }
            else
            {
                // Groups: 1 quest name, 2 data container, 3 key, 4 operator, 5 value up to the
                // closing bracket without trailing spaces. == and != are tried before =, so [q.P.x
                // == 1] yields '==' and value '1' rather than '=' with '= 1'. For example,
                // [main.P.count += 2] gives main, P, count, += and 2.
                string questRegex = @"\[(\w+)(?=\.)\.((?<=\.)\w+)\.((?<=\.)\w+)(?:\s*)(==|!=|>|<|=|\+=|-=|.=)(?:\s*)(.+?)(?:\s*)\]";
                // Every line that gets this far and repeats no stored test overwrites the stored
                // matches, even if it has no quest tag. An [else] line after such a line then has an empty
                // collection to test and always runs. A line skipped by a run-count tag returns
                // earlier and leaves the stored matches unchanged.
                lastConditionalRegex = questRegex;
                lastConditionalMessage = message;
                QuestMatches = Regex.Matches(message, @"\[(\w+)(?=\.)\.((?<=\.)\w+)\.((?<=\.)\w+)(?:\s*)(==|!=|>|<|=|\+=|-=|.=)(?:\s*)(.+?)(?:\s*)\]"); // [var.property.quest = value]
                lastConditionalMatches = QuestMatches;
            }


            // Start values for a line with no quest tags; the loop below then does not run, and no
            // later check reads them.
            bool executeQuestCondition = false;
            string comparisonOutcome = string.Empty;

            // Tags are applied in order and combine as AND: the first failing test stops the line.
            // Any set, add or append tags earlier in the same line have already changed the quest
            // data by then.
            foreach (Match match in QuestMatches)
            {
                // Reset per tag, so each test stands on its own. comparisonOutcome is not reset
                // and keeps the last value read, for the log only.
                executeQuestCondition = false;
                string quest = match.Groups[1].Value;
                string property = match.Groups[2].Value;
                string var = match.Groups[3].Value;
                string comparison = match.Groups[4].Value;
                string value = match.Groups[5].Value;



                //Normalize the property name
                if (property == "Properties" || property == "properties" || property == "PROPERTIES" || property == "P") property = "Properties";
                // P, C, F and the listed case variants map to Properties, Conditions and
                // Fullfilled. Any other spelling, such as 'p' or 'Cond', reaches GetDataContainer
                // unchanged.
                if (property == "Conditions" || property == "conditions" || property == "CONDITIONS" || property == "C") property = "Conditions";
                if (property == "Fullfilled" || property == "fullfilled" || property == "FULLFILLED" || property == "F" || property == "FullFilled") property = "Fullfilled";


                #region SETTING


                //SETTING
                if (comparison == "=")
                {
                    // '=' creates a missing quest on the spot and adds it to questList, so a later
                    // <QuestStart(name)> can find it. UpdateQuest then writes the value, and the
                    // tag counts as passed.
                    if (QuestManager.ii.GetQuest(quest) == null)
                    {
                        var _quest = new Quest(quest);
                        _quest.Initialize();
                        QuestManager.ii.questList.Add(quest, _quest);
                    }

                    var _Quest = QuestManager.ii.GetQuest(quest);

                    QuestManager.ii.UpdateQuest(_Quest.Name, property, var, value);

                    // Execute regardless of result
                    executeQuestCondition = true;
                }
                #endregion

                #region ADDING text to GameData value

                // ADD ( .= ) a string to GameData , ej [maincall.properties.string .= and another string] 
                // the result is this GameData is its set to Key : "The name of her is Laura and another string"
                else if (comparison == ".=")
                {
                    // Appends text to an existing key; nothing changes when the quest or the key
                    // is missing. The joined string is parsed back to the key's type: INT 12 .= 3
                    // gives 123, and FLOAT 1.5 .= 25 gives 1.525 read with invariant culture.
                    // Other types keep the joined string.
                    var _quest = QuestManager.ii.GetQuest(quest);
                    if (_quest != null)
                    {
                        if (_quest.GetDataContainer(property).ContainsKey(var))
                        {
                            string result = _quest.GetDataContainer(property)[var].ToString() + value.ToString();
                            // Set the a new value to the GameData Container
                            if (_quest.GetDataContainer(property)[var].Type == DATA_TYPE.INT)
                            {
                                _quest.GetDataContainer(property)[var] = int.Parse(result);
                            }
                            else
                            {
                                if (_quest.GetDataContainer(property)[var].Type == DATA_TYPE.FLOAT)
                                {
                                    _quest.GetDataContainer(property)[var] = float.Parse(result, CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    _quest.GetDataContainer(property)[var] = result; // its a string
                                }
                            }
                        }
                    }
                    // Execute regardless of result
                    executeQuestCondition = true;

                }
                #endregion

                #region Adding/Substracting from a GameData

                // ADD to , or REMOVE from GameData, INt or FLoat arith
                else if (comparison == "+=" || comparison == "-=")
                {

                    // Integer arithmetic only. The operand and the current value are read with
                    // TryParse and count as 0 when that fails, so a stored 2.5 plus 1 writes 1. A
                    // missing key starts from 0, so [q.P.n -= 2] writes -2 through the container's
                    // indexer. Nothing is written when the quest itself is missing, yet the tag
                    // still passes.
                    int iVar = 0;
                    int iVal = 0;

                    var _quest = QuestManager.ii.GetQuest(quest);
                    if (_quest != null)
                    {
                        int.TryParse(value, out iVal);

                        if (_quest.GetDataContainer(property).ContainsKey(var))
                        {
                            int.TryParse(_quest.GetDataContainer(property)[var].ToString(), out iVar); // get the value of the variable
                        }

                        if (comparison == "+=")
                        {
                            iVar = iVar + iVal;
                        }
                        if (comparison == "-=")
                        {
                            iVar = iVar - iVal;
                        }

                        _quest.GetDataContainer(property)[var] = iVar;
                    }

                    // Execute regardless of result
                    executeQuestCondition = true;
                }
                #endregion

                #region Comparison with another quest event

                //IF conditionals, string comparisons  
                else if (comparison == "==" || comparison == "!=")
                {
                    // Compares the string forms exactly, case included; a stored int 3 equals the
                    // value '3'. A value with exactly two dots is read as quest.container.key of
                    // another quest and compared with that value. If that quest or key is missing,
                    // both == and != fail. So [a.P.x == 1.5] is a literal, while [a.P.x == b.P.y]
                    // is a reference.
                    var _quest = QuestManager.ii.GetQuest(quest);

                    if (_quest != null)
                    {
                        // Check if key exist before accessing it
                        if (_quest.GetDataContainer(property).ContainsKey(var.ToString()))
                        {
                            comparisonOutcome = _quest.GetDataContainer(property)[var].ToString();

                            // Get value : Its for comparing with other quest var
                            string[] splittedValue = value.Split('.');
                            if (splittedValue.Length == 3)
                            {
                                Quest compQuest = QuestManager.ii.GetQuest(splittedValue[0]);
                                if (compQuest != null && compQuest.GetDataContainer(splittedValue[1]).ContainsKey(splittedValue[2]))
                                {
                                    string compValue = compQuest.GetDataContainer(splittedValue[1])[splittedValue[2]].ToString();

                                    if (_quest.GetDataContainer(property)[var].ToString() == compValue && comparison == "==")
                                        executeQuestCondition = true;

                                    if (_quest.GetDataContainer(property)[var].ToString() != compValue && comparison == "!=")
                                        executeQuestCondition = true;
                                }
                            }
                            else // get value
                            {
                                if (_quest.GetDataContainer(property)[var].ToString() == value && comparison == "==")
                                    executeQuestCondition = true;

                                if (_quest.GetDataContainer(property)[var].ToString() != value && comparison == "!=")
                                    executeQuestCondition = true;
                            }
                        }
                        else
                        {
                            // The text is kept only for the log line below; the flag stays false,
                            // so a missing key fails both == and !=.
                            comparisonOutcome = "Key not found for " + quest + " quest:  " + var.ToString();
                        }

                    }
                    else
                    {
                        comparisonOutcome = "Quest " + quest + " Not Found ";
                    }
                }

                #endregion

                #region Greater than , Lower than, comparison

                // Greather than and lower than
                else if (comparison == ">" || comparison == "<")
                {
                    // Both sides become integers through TryParse, 0 on failure. So a stored '7'
                    // passes [q.P.n > 5], and a stored 'abc' passes [q.P.n > -1] because it reads
                    // as 0.
                    var _quest = QuestManager.ii.GetQuest(quest);

                    if (_quest != null)
                    {
                        int iVar;
                        int.TryParse(_quest.GetDataContainer(property)[var].ToString(), out iVar);

                        Debug.Log(iVar + " ??? " + _quest.GetDataContainer(property)[var].ToString());

                        int iVal;
                        int.TryParse(value, out iVal);

                        comparisonOutcome = iVar.ToString();

                        if (comparison == ">" && iVar > iVal) executeQuestCondition = true;
                        if (comparison == "<" && iVar < iVal) executeQuestCondition = true;
                    }
                    else
                    {
                        comparisonOutcome = "Quest " + quest + " Not Found ";
                    }
                }

                #endregion

                // Invert logic of conditionals: an inverted line runs once one tag fails, and is
                // skipped only when every tag passes.
                if (invertLastConditional)
                {
                    // Example with stored tags A and B: if A passes and B fails, A flips to false
                    // and the loop continues, then B flips to true and breaks, so the [else] line
                    // runs. If both pass, B flips to false on the last round and falls through to
                    // the check below, which skips the line.
                    executeQuestCondition = !executeQuestCondition;
                    Debug.Log("executeQuestCondition = " + executeQuestCondition);
                    Debug.Log("invertLastConditional = " + invertLastConditional);
                    if (executeQuestCondition) break;
                    if (match != QuestMatches[QuestMatches.Count - 1]) continue;
                }


                // Stop execution here if the condition is not met
                if (QuestMatches.Count > 0 && executeQuestCondition == false)
                {
                    // Reached by a failed normal test, or by the last tag of an inverted line
                    // whose tags all passed. An operator text that none of the branches above
                    // handles also leaves the flag false and ends here. The log quotes the first
                    // tag's text whichever one failed.
                    Debug.LogError("Ignoring Line: because  it doesnt fullfill codition : " + QuestMatches[0].Groups[0].Value + " -  Observerd Value: " + comparisonOutcome);
                    yield break;
                }

            }

            // Display Quest Findings

            if (QuestMatches.Count > 0)
            {
                // Strips the evaluated tags so they are not spoken. On a repeat line the stored
                // tags came from an earlier line, so their text is usually not found here and
                // nothing is removed.
                lastConditionalType = "Quest";
                foreach (Match m in QuestMatches)
                {
                    message = message.Replace(m.Groups[0].Value, string.Empty);
                }
            }

            // Animation Gets triggered immediately and doesnt block 

            MatchCollection AnimMatches = Regex.Matches(message, @"\{(.*?)\}");
            // Each {trigger} waits for AnimateActor on the current speaker, which returns once the
            // animator leaves the state named like the trigger; with no speaker set it only logs.
            // These animations run before any <command> in the same line.
            foreach (Match match in AnimMatches)
            {
                string trigger = match.Groups[1].Value;
                Debug.Log(match.Groups[0].Value);
                yield return CutsceneController.ii.StartCoroutine(AnimateActor(currentActor, trigger));
                message = message.Replace(match.Groups[0].Value, string.Empty);
            }




                // Commands run in text order. The lazy groups stop at the first '(' and at the
                // first ')>', so a command name cannot contain '(' and its arguments cannot
                // contain ')>'.
                MatchCollection Matches = Regex.Matches(message, @"\<(.*?)\((.*?)\)\>");

                foreach (Match match in Matches)
                {
                    // Process all expressions and methods
                    string Method = match.Groups[1].Value;
                    string Parameters = match.Groups[2].Value;


                    // Arguments are split on every comma and trimmed, so argument text cannot hold
                    // a comma: <Say(Bob, Hi, there)> gives three parts, and 'there' is read as a
                    // color key. Split returns at least one element, so index 0 exists even for
                    // <Wait()>, where it is an empty string.
                    string[] splittedParameters = Parameters.Split(',').Select(s => s.Trim()).ToArray();
                    // A first argument THIS, in any case, becomes the caller object's UniqueName,
                    // or stays THIS when that name is empty.
                    if (splittedParameters[0].ToUpper() == "THIS")
                    {
                        splittedParameters[0] = callerBaseObject.UniqueName;
                        if (string.IsNullOrEmpty(splittedParameters[0]))
                        {
                            splittedParameters[0] = "THIS";
                        }

                    }

                    // Matched by substring before any exact name, so any name containing Music or
                    // Quest (for example GetQuestStatus) goes to those handlers and cannot reach a
                    // branch below. The remaining names are compared exactly, some after ToUpper
                    // and some case-sensitively.
                    if (Method.Contains("Music"))
                    {
                        // Music, quest, color and move handlers are yielded directly, so they run
                        // as nested steps of this coroutine instead of being started on
                        // CutsceneController.
                        yield return MusicEvents(Method, splittedParameters);
                    }
                    else
                    if (Method.Contains("Quest"))
                    {
                        yield return QuestEvents(Method, splittedParameters);
                    }
                    else
                    if (Method == "Color")
                    {
                        yield return ColorEvents(Method, splittedParameters);
                    }

                    #region CloseOn

                    else
                    if (Method.ToUpper() == "CLOSEON")
                    {
                        yield return CutsceneController.ii.StartCoroutine(CloseOn(splittedParameters));
                    }

                    #endregion
                    
                    #region Default
                    else
                    if (Method.ToUpper() == "DEFAULT")
                    {
                        // DefaultCamera takes no arguments; any that are given are ignored.
                        var evt = new DefaultCamera();
                        yield return CutsceneController.ii.StartCoroutine(evt.IExecute());
                    }
                    #endregion

                    #region FadeOut

                    else
                    if (Method == "FadeOut")
                    {

                        // Exactly one argument. <FadeOut()> passes one empty argument, which fails
                        // to parse and falls back to a fade time of 5.
                        if (splittedParameters.Length != 1)
                        {
                            Debug.LogError("Incorrect Number of parameters for" + Method + " : Expecting 1 but it has " + splittedParameters.Length + " Aborting!");
                            yield break;
                        }
                        float fadeSpeed;
                        bool hasSpeed = float.TryParse(splittedParameters[0], NumberStyles.Float, CultureInfo.InvariantCulture, out fadeSpeed);
                        if (!hasSpeed)
                        {
                            fadeSpeed = 5f;
                        }
                        var evt = new FadeOut();
                        evt.fadeTime = fadeSpeed;
                        yield return CutsceneController.ii.StartCoroutine(evt.IExecute());
                    }


                    #endregion

                    #region FadeIn

                    else
                    if (Method == "FadeIn")
                    {
                        // Same rule as FadeOut: an empty or unparsable argument gives a fade time
                        // of 5.
                        if (splittedParameters.Length != 1)
                        {
                            Debug.LogError("Incorrect Number of parameters for" + Method + " : Expecting 1 but it has " + splittedParameters.Length + " Aborting!");
                            yield break;
                        }
                        float fadeSpeed;
                        bool hasSpeed = float.TryParse(splittedParameters[0], NumberStyles.Float, CultureInfo.InvariantCulture, out fadeSpeed);
                        if (!hasSpeed)
                        {
                            fadeSpeed = 5f;
                        }
                        var evt = new FadeIn();
                        evt.fadeTime = fadeSpeed;
                        yield return CutsceneController.ii.StartCoroutine(evt.IExecute());
                    }


                    #endregion

                    #region Wait

                    else
                    if (Method == "Wait")
                    {
                        yield return CutsceneController.ii.StartCoroutine(Wait(splittedParameters));
                    }


                    #endregion
                    #region ExitZoom
                    else
                    if (Method.ToUpper() == "EXITZOOM")
                    {
                        // Hands cutscene ownership to callerAction, waits for the zoom view to
                        // close, and then ends the whole line, so commands after it and any speech
                        // are not processed.
                        GameState.ii.ClearCutsceneOwner();
                        GameState.ii.SetCutsceneOwner(callerAction);

                        yield return CutsceneController.ii.StartCoroutine(ExamineZoom.ii.IClose());
                        GameState.ii.preActionGameMode = GameMode.Cutscene;
                        yield break;
                    }
                    #endregion

                    #region ExitCloseup

                    else
                    if (Method.ToUpper() == "EXITCLOSEUP")
                    {
                        // Called without waiting, unlike most branches here.
                        ExamineCloseUP.ii.Close();
                    }

                    #endregion

                    #region CloseUp

                    else
                    if (Method.ToUpper() == "CLOSEUP")
                    {
                        yield return CutsceneController.ii.StartCoroutine(CloseUp(splittedParameters));
                    }
                    #endregion

                    #region ExecuteAction
                    else
                    if (Method.ToUpper() == "EXAMINE" || Method.ToUpper() == "STARTDIALOGUE" || Method.ToUpper() == "USE" || Method.ToUpper() == "EXIT")
                    {
                        // Examine, StartDialogue, Use and Exit share one helper, which receives
                        // the command name to use as the action.
                        yield return CutsceneController.ii.StartCoroutine(ExecuteAction(splittedParameters, Method));
                    }
                    #endregion


                    #region LookAt

                    else
                    if (Method == "LookAt")
                    {
                        // The whole remaining line is passed along only so an error log can quote
                        // it.
                        yield return CutsceneController.ii.StartCoroutine(LookAt(splittedParameters, message));
                    }

                    #endregion

                    #region Zoom

                    else
                    if (Method == "Zoom")
                    {
                        yield return CutsceneController.ii.StartCoroutine(Zoom(splittedParameters));
                    }

                    #endregion

                    #region Zoom_w

                    else
                    if (Method == "Zoom_w")
                    {
                        yield return CutsceneController.ii.StartCoroutine(Zoom_w(splittedParameters));
                    }

                    #endregion

                    #region PanCozeOn

                    else
                    if (Method == "PanCloseOn")
                    {
                        yield return CutsceneController.ii.StartCoroutine(PanCloseOn(splittedParameters));
                    }

                    #endregion

                    #region zoomTo

                    else
                    if (Method == "ZoomTo")
                    {
                        yield return CutsceneController.ii.StartCoroutine(ZoomTo(splittedParameters));
                    }

                    #endregion

                    #region panTo

                    else
                    if (Method == "PanTo")
                    {
                        yield return CutsceneController.ii.StartCoroutine(PanTo(splittedParameters));
                    }

                    #endregion

                    #region Move actor to room

                    else
                    if (Method == "MoveActorToRoom")
                    {
                        yield return CutsceneController.ii.StartCoroutine(MoveActorToRoom(splittedParameters));
                    }
                    #endregion

                    #region PM
                    else
                    if (Method.ToUpper() == "MAIL" || Method.ToUpper() == "PM")
                    {
                        // MAIL and PM, compared after ToUpper, are two names for the same handler.
                        yield return CutsceneController.ii.StartCoroutine(ReceivePM(splittedParameters));
                    }

                    #endregion
                    #region ActiveRoom

                    else
                    if (Method == "CutTo" || Method == "SetActiveRoom")
                    {
                        // CutTo and SetActiveRoom are aliases, as are the fading pair below; both
                        // pairs are compared case-sensitively.
                        yield return CutsceneController.ii.StartCoroutine(SetActiveRoom(splittedParameters));
                    }

                    #endregion

                    #region Acitve Room Fading
                    else
                    if (Method == "CutToFading" || Method == "SetActiveRoomFading")
                    {
                        yield return CutsceneController.ii.StartCoroutine(SetActiveRoomFading(splittedParameters));
                    }

                    #endregion

                    #region MOVE

                    else
                    if (Method == "MoveFromTo" || Method == "MoveTo")
                    {
                        yield return MoveTo(Method, splittedParameters);
                    }

                    #endregion

                    #region PLACE

                    // Moves an object so its sweetspot matches another object sweetspot [Place (ObjOrigin, ObjDestination)]
                    // Example <Place(flowerPot, statue)> // FlowerPot is moved to sit above the statue to disguise and camouflage it.
                    else
                    if (Method.ToUpper() == "PLACE")
                    {
                        if (splittedParameters.Length != 2)
                        {
                            Debug.LogError("Incorrect Number of parameters for" + Method + " : Expecting 2, BUT it has " +
                                            splittedParameters.Length + " Aborting!");
                            yield break;
                        }

                        BaseObject source;
                        BaseObject destination;
                        if (!Defaults.ii.interactiveObjects.TryGetValue(splittedParameters[0], out source) || !Defaults.ii.interactiveObjects.TryGetValue(splittedParameters[1], out destination))
                        {
                            Debug.LogWarning("Place: No Object " + splittedParameters[0] + " or " + splittedParameters[1] + " found. Aborting");
                            yield break;
                        }

                        // Moves the source so its sweet spot lands on the destination's: position
                        // = destination position + destination sweet spot - source sweet spot. For
                        // example, a destination at (4,1) with spot (0,2) and a source spot of
                        // (0,-1) give (4,4). Assigning a Vector2 sets z to 0.
                        source.transform.position = (Vector2)destination.transform.position + destination.sweetSpotCoordinates - source.sweetSpotCoordinates;

                    }
                    #endregion

                    #region SAY

                    // Say something with optional text color
                    // <Say(Asther,&&&&&Cutscene.Properties.name,red)>
                    else
                    if (Method == "Say")
                    {

                        // Two or three arguments: actor key, speech text, and an optional color
                        // key from Defaults.Colors. Because of the comma split above, the text
                        // cannot contain commas.
                        if (splittedParameters.Length != 2 && splittedParameters.Length != 3)
                        {
                            Debug.LogError("Incorrect Number of parameters for" + Method + " : Expecting 2, BUT it has " +
                                            splittedParameters.Length + " Aborting!");
                            yield break;
                        }

                        // Sanitize parameters
                        for (int i = 0; i < splittedParameters.Length; i++)
                        {
                            splittedParameters[i] = splittedParameters[i].TrimStart();
                        }

                        Actor actor;
                        Defaults.ii.DialoggerActors.TryGetValue(splittedParameters[0], out actor);

                        if (actor == null)
                        {
                            Debug.LogWarning("No actor " + splittedParameters[0] +
                                            " is defined in [S2]Defaults. Make sure you add it to the list and map it to a Actor object. Aborting!");
                            yield break;
                        }
                        if (splittedParameters[1] == null)
                        {
                            yield break;
                        }

                        string speech = splittedParameters[1];
                        // The actor's color is saved here and restored after speaking, so a color
                        // given to this command lasts for this one speech only. An unknown color
                        // key logs a warning and uses the current color.
                        Color previousColor = actor.speechTextColor;

                        // check if we have a custom speech text color
                        if (splittedParameters.Length > 2 && Defaults.ii.Colors.ContainsKey(splittedParameters[2]))
                        {
                            Color newColor = Defaults.ii.Colors[splittedParameters[2]];
                            actor.SetSpeechColor(newColor);
                        }
                        else
                            if (splittedParameters.Length > 2 && !Defaults.ii.Colors.ContainsKey(splittedParameters[2]))
                        {
                            Debug.LogWarning("No color " + splittedParameters[2] +
                                            " defined in defaults. Using actor's current color.");
                        }

                        // Show speech
                        yield return CutsceneController.ii.StartCoroutine(actor.ISay(speech,string.Empty));
                        // Get back to normal
                        actor.SetSpeechColor(previousColor);

                    }

                    #endregion

                    #region ENABLECOLLIDER

                    //<EnableCollider(ObjectKey, collider1Index, collider2Index....)>
                    else
                    if (Method.ToUpper() == "ENABLECOLLIDER")
                    {
                        yield return CutsceneController.ii.StartCoroutine(EnableCollider(splittedParameters));
                    }

                    #endregion

                    #region Animate

                    // Animates a gameObject that has an animator component
                    // <Animate(ObjectUniqueKey,Trigger)>
                    else
                    if (Method == "Animate")
                    {
                        yield return CutsceneController.ii.StartCoroutine(Animate(splittedParameters, false));
                    }
                    #endregion

                    #region Animate_w, waits until animation finishes
                    // Same as animate but waits until the animation finishes
                    //<Animate_w(ObjectUniqueKey,Trigger,EndingState)>
                    else
                    if (Method == "Animate_w")
                    {
                        yield return CutsceneController.ii.StartCoroutine(Animate(splittedParameters, true));
                    }
                    #endregion

                    #region Screen Shake

                    else
                    if (Method.ToUpper() == "SCREENSHAKE")
                    {
                        yield return CutsceneController.ii.StartCoroutine(ScreenShake(splittedParameters, false));
                    }

                    #endregion

                    #region Screen Shake Wait
                    else
                    if (Method.ToUpper() == "SCREENSHAKE_W")
                    {
                        yield return CutsceneController.ii.StartCoroutine(ScreenShake(splittedParameters, true));
                    }

                    #endregion

                    #region Show/Hide  object(s)

                    else
                    if (Method == "Show" || Method == "Hide")
                    {
                        yield return CutsceneController.ii.StartCoroutine(ToggleVisibility(splittedParameters, Method));
                    }

                    #endregion

                    #region ShowOverlay

                    else
                    if (Method == "ShowOverlay" || Method == "HideOverlay")
                    {
                        yield return CutsceneController.ii.StartCoroutine(SetOverlayVisibility(splittedParameters, Method));
                    }


                    #endregion

                    #region ShowScreenMessage
                    else
                    if (Method.ToUpper() == "SCREENMESSAGE" || Method.ToUpper() == "MESSAGE")
                    {
                        yield return CutsceneController.ii.StartCoroutine(ShowScreenMessage(splittedParameters));
                    }
                    #endregion

                    #region Favour

                    else
                    if (Method == "Favour")
                    {

                        Debug.LogWarning("NOT IMPLEMENTED YET");
                    }

                    #endregion

                    #region WalkTo

                    // Walk to a near position from the given object
                    else
                    if (Method == "WalkTo")
                    {
                        yield return CutsceneController.ii.StartCoroutine(WalkTo(Method, splittedParameters));
                    }

                    #endregion

                    #region Break

                    // Abort 
                    else
                    if (Method.ToUpper() == "BREAK")
                    {
                        // Only sets the flag; this line keeps going, so later commands and speech
                        // in it still run.
                        callerEvent.Break = true;
                    }

                    #endregion

                    #region SetState

                    else
                    if (Method.ToUpper() == "SETSTATE")
                    {
                        yield return CutsceneController.ii.StartCoroutine(SetState(splittedParameters));
                    }
                    #endregion

                    #region Unlock

                    else
                    if (Method == "Unlock")
                    {
                        yield return CutsceneController.ii.StartCoroutine(Unlock(splittedParameters));
                    }

                    #endregion

                    #region Execute Action

                    // Execute an action that an object can be executed, like "TALK"
                    else
                    if (Method == "ExecuteAction")
                    {
                        // Sanity check
                        if (splittedParameters.Length != 2)
                        {
                            // Two arguments: an object key and one of Examine, Use, Talk or Take,
                            // compared case-sensitively. Each needs the matching component on the
                            // object; otherwise only a warning is logged.
                            Debug.Log("[Error]" + Method + ":  Incorrect Number of parameters for : Expecting 2. Found " + splittedParameters.Length + " . Aborting!");
                            yield break;
                        }

                        BaseObject baseObject;
                        var hasObject = Defaults.ii.interactiveObjects.TryGetValue(splittedParameters[0], out baseObject);

                        if (hasObject)
                        {
                            // In the future instead of inspecting every module, we could check the BaseObject.ObjectModules and execute that action
                            if (splittedParameters[1] == "Examine" && baseObject.GetComponent<Examinable>() != null)
                            {
                                // Stops the player first only when they are walking and the game
                                // option asks for it. The examine then runs without waiting.
                                if (Player.ii.WALKING == true && GameOptions.ii.stopMovementWhenTalking)
                                {
                                    Player.ii.StopWalking();
                                }

                                baseObject.GetComponent<Examinable>().Execute();
                            }
                            else
                            if (splittedParameters[1] == "Use" && baseObject.GetComponent<Usable>() != null)
                            {
                                baseObject.GetComponent<Usable>().Execute();
                            }

                            else
                            if (splittedParameters[1] == "Talk" && baseObject.GetComponent<NPC>() != null)
                            {
                                Debug.Log("TALK");
                                // Talk waits for the object's dialogue to finish; Examine, Use and
                                // Take do not wait.
                                yield return CutsceneController.ii.StartCoroutine(baseObject.GetComponent<Dialogue>().IBegin());
                            }
                            else
                            if (splittedParameters[1] == "Take" && baseObject.GetComponent<NPC>() != null)
                            {
                                baseObject.GetComponent<NPC>().Greet();
                            }
                            else
                            {
                                Debug.LogWarning("No action " + splittedParameters[1] + " Possible on this object, maybe because is not recognized, or the object doenst have that module applied");
                            }
                        }
                        else
                        {
                            Debug.LogWarning("No Object " + splittedParameters[0] + " found on defaults. Make sure you add it on the list");
                        }

                    }
                    #endregion

                    // Process the rest of the message since we found a match
                    message = message.Replace(match.Groups[0].Value, string.Empty);

                // Matches were collected before the loop, so removing command text never hides a
                // later match. Two identical commands therefore both run, even though the first
                // Replace drops both texts.
                yield return new WaitForSeconds(0.001f); // Allow frame time
                }




            // A line made only of commands ends here with empty text. Spaces left between removed
            // tags are not empty, so they continue and are dropped by the whitespace check further
            // down. skipSpeech ends the line here even when text remains.
            if (skipSpeech || message == string.Empty || message == null)
            {


                yield break;
            }

            // Match Actor Name
            // Add Optional speech Text Color
            MatchCollection SayMatches = Regex.Matches(message, @"::(.*?)\((.*?)\)::(.*)|::(.*?)::(.*)");
            // The first form is ::Name(color)::text and the second is ::Name::text. The text runs
            // to the end of the line, and anything before the first :: is dropped. For example,
            // '::Bob(red):: Hi' gives Bob, red and ' Hi' with its leading space.
            foreach (Match match in SayMatches)
            {
                string SpeechColor = string.Empty;
                string ActorName;
                string Message;
                // The three groups of the first form succeed together only when a (color) was
                // written; otherwise the second form's groups 4 and 5 hold the name and text.
                if (match.Groups[1].Success && match.Groups[2].Success && match.Groups[3].Success)
                {
                    ActorName = match.Groups[1].Value;
                    SpeechColor = match.Groups[2].Value;
                    Message = match.Groups[3].Value;
                }
                else
                {
                    ActorName = match.Groups[4].Value;
                    Message = match.Groups[5].Value;
                    Debug.Log("msg: " + message + "--> Actor : " + ActorName);
                }

                Actor actor;
                Defaults.ii.DialoggerActors.TryGetValue(ActorName, out actor);
                // An unknown speaker ends the line without any speech.
                if (actor == null)
                {
                    Debug.LogWarning("No actor " + ActorName + " is defined in [S2]Defaults. Make sure you add it to the list and map it to a Actor object. Aborting!");
                    yield break;
                }

                Color previousColor = actor.speechTextColor;
                Color newColor = new Color(0f, 0f, 0f);
                // check if we have a custom speech text color
                if (Defaults.ii.Colors.ContainsKey(SpeechColor))
                {
                    // A color key found in Defaults.Colors changes the actor's speech color before
                    // speaking.
                    newColor = Defaults.ii.Colors[SpeechColor];
                    actor.SetSpeechColor(newColor);
                    Debug.Log("Setting actor Color: " + actor.name + " -> " + SpeechColor);
                }
                else
                if (SpeechColor != string.Empty)
                {
                    Debug.LogWarning("No color " + SpeechColor +
                                      " defined in defaults. Using actor's current color.");
                }

                message = Message;
                // Stores the speaker, so a following plain-text or {trigger} line is handled by
                // the same actor.
                currentActor = actor;

                yield return CutsceneController.ii.StartCoroutine(currentActor.ISay(message, speechID));

                // The loop ends after the first speech, so at most one ::name:: speech runs per
                // line.
                yield break;
            }


            // ITs Possible that there is a speech that doesnt match a "SAY" action and its just plain text; in that case the caller is going to a actor
            // if there is no speech actor at all then it is the player

            if (string.IsNullOrEmpty(message) || message.Trim().Length == 0)
            {
                // Catches whitespace left over from removed tags, for example ' ' after '[3]
                // <Wait(1)>'.
                yield break;
            }
            else
            {
                if (currentActor == null)
                {
                    // With no speaker set in this line or an earlier one, the player speaks and
                    // stays the speaker for later lines.
                    currentActor = Player.ii;
                }

                yield return CutsceneController.ii.StartCoroutine(currentActor.ISay(message, speechID));
            }

            // Finished parsing the message and there is nothing else to do
            yield return new WaitForSeconds(0.001f); // Allow frame time


            #endregion
        }


        /// <summary>
        /// Runs a non-waiting Animate event on the body animator of the actor named by the single
        /// argument. All whitespace is removed from the name first, so 'Old Bob' looks up 'OldBob'.
        /// </summary>
        public IEnumerator AnimateActor(string[] splittedParameters)
        {
            // Sanity check
            if (splittedParameters.Length != 1)
            {
                Debug.Log("Incorrect Number of parameters for Animate : Expecting  1  but it has " + splittedParameters.Length + " Aborting!");
                yield break;
            }

            // Remove any whitespace
            splittedParameters[0] = Regex.Replace(splittedParameters[0], @"\s+", "");

            Animate evt = new Animate();

            Actor actor;
            Defaults.ii.DialoggerActors.TryGetValue(splittedParameters[0], out actor);
            evt.animator = actor.bodyAnimator;
            evt.waitEnd = false;

            yield return CutsceneController.ii.StartCoroutine(evt.IExecute());


        }

        /// <summary>
        /// Used by {trigger} tags. Fires the trigger through an Animate event, then polls layer 0
        /// until the current state's short name hash differs from the trigger's hash. The wait only
        /// blocks when an animator state carries the same name as the trigger.
        /// </summary>
        public IEnumerator AnimateActor(Actor act,string trigger)
        {
            if (act == null)
            {
                Debug.Log("AnimateActor: No actor defined!");
                yield break;
            }

            Animate evt = new Animate();
            evt.animator = act.bodyAnimator;
            evt.trigger = trigger;
            evt.waitEnd = false;

            yield return CutsceneController.ii.StartCoroutine(evt.IExecute());

            while (act.bodyAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash(trigger))
            {
                yield return new WaitForSeconds(0.001f); // Allow frame time
            }

        }

        /// <summary>
        /// Handles &lt;Animate(key, trigger)&gt; and &lt;Animate_w(key, trigger, endingState)&gt;.
        /// The object must be in interactiveObjects and have an Animator on its GameObject;
        /// otherwise a warning ends the call. Whitespace inside the trigger is removed, so 'Open
        /// Door' fires 'OpenDoor'.
        /// </summary>
        public IEnumerator Animate(string[] splittedParameters, bool waitEnd)
        {
            // Sanity check
            if (splittedParameters.Length != 2 && splittedParameters.Length != 3)
            {
                Debug.LogError("Incorrect Number of parameters for Animate : Expecting  2, but it has " + splittedParameters.Length + " Aborting!");
                yield break;
            }

            // Remove any whitespace
            splittedParameters[1] = Regex.Replace(splittedParameters[1], @"\s+", "");

            // Get the Scene gameObject and its animator
            BaseObject baseObject;
            var hasObject = Defaults.ii.interactiveObjects.TryGetValue(splittedParameters[0], out baseObject);

            Animator animator;
            if (hasObject && baseObject.gameObject.GetComponent<Animator>() != null)
            {
                animator = baseObject.gameObject.GetComponent<Animator>();
            }
            else
            {
                Debug.LogWarning("Animate: No Object " + splittedParameters[0] + " found, or it has no animator. Aborting");
                yield break;
            }


            string trigger = splittedParameters[1];



            Animate evt = new Animate();
            if (waitEnd)
            {
                // With waitEnd the ending state comes from the third argument, and the event waits
                // for it.
                string endingState = splittedParameters[2];
                evt.endingState = endingState;
            }
            evt.animator = animator;
            evt.trigger = trigger;
            evt.waitEnd = waitEnd;


            yield return CutsceneController.ii.StartCoroutine(evt.IExecute());
        }

        /// <summary>
        /// Takes one object key; an unknown key does nothing and logs nothing.
        /// </summary>
        public IEnumerator Unlock(string[] splittedParameters)
        {
            // Sanity check
            if (splittedParameters.Length != 1)
            {
                Debug.LogError("Incorrect Number of parameters for ClosingOn: Expecting 1, but it has " + splittedParameters.Length + " Aborting!");
                yield break;
            }

            BaseObject baseObject;
            var hasObject = Defaults.ii.interactiveObjects.TryGetValue(splittedParameters[0], out baseObject);
            if (hasObject)
            {
                Unlock evt = new Unlock();
                evt.baseObject = baseObject;
                yield return CutsceneController.ii.StartCoroutine(evt.IExecute());
            }
        }

        /// <summary>
        /// The margin comes from the optional second argument, read with invariant culture. When it
        /// is absent or unparsable, the object's own CloseOnMargin is used. So &lt;CloseOn(desk,
        /// 1.5)&gt; uses 1.5, and &lt;CloseOn(desk, x)&gt; uses the desk's margin.
        /// </summary>
        public IEnumerator CloseOn(string[] splittedParameters)
        {
            // Sanity check

            if (splittedParameters.Length != 1 && splittedParameters.Length != 2)
            {
                Debug.LogError("Incorrect Number of parameters for ClosingOn: Expecting 1 or 2, but it has " + splittedParameters.Length + " Aborting!");
                yield break;
            }

            BaseObject baseObject;

            var hasObject = Defaults.ii.interactiveObjects.TryGetValue(splittedParameters[0], out baseObject);
            // If we have custom fraction and camera
            float margin = 0f;
            bool hasMargin = false;
            if (splittedParameters.Length == 2)
            {
                hasMargin = float.TryParse(splittedParameters[1], NumberStyles.Float, CultureInfo.InvariantCulture, out margin); // [CloseOn(BaseobjecttKey, Distance)]
            }

            

            if (hasObject)
            {
                CloseOn evt = new CloseOn();
                evt.baseObject = baseObject;
                if (!hasMargin)
                {
                    margin = baseObject.CloseOnMargin;
                   
                }
                evt.margin = margin;

                yield return CutsceneController.ii.StartCoroutine(evt.IExecute());
            }
            else
            {
                Debug.LogWarning("No Object " + splittedParameters[0] + " found mapped on DEFAULTS. Please map an object to this Key or check the obj unique Name. Aborting!");
            }

        }

        /// <summary>
        /// Arguments are key, showInventory, animate and margin, with defaults false, true and a
        /// zero offset. bool.TryParse writes false when it fails, so an unparsable animate value
        /// turns animation off: &lt;CloseUp(note, true, yes)&gt; shows the inventory without
        /// animating.
        /// </summary>
        public IEnumerator CloseUp(string[] splittedParameters)
        {
            // Sanity check
            if (splittedParameters.Length < 1 || splittedParameters.Length > 4)
            {
                Debug.LogError("Incorrect Number of parameters for ClosingOn: Expecting 1,2,3 or 4, but it has " + splittedParameters.Length + " Aborting!");
                yield break;
            }


            BaseObject baseObject;

            var hasObject = Defaults.ii.interactiveObjects.TryGetValue(splittedParameters[0], out baseObject);

            // Optional parameters
            float margin = 0f;
            bool hasMargin = false;

            bool animate = true;
            bool showInventory = false;

            Vector2 v2Margin = Vector2.zero;

            if (splittedParameters.Length == 2)
            {
                bool.TryParse(splittedParameters[1], out showInventory);
            }

            if (splittedParameters.Length == 3)
            {
                bool.TryParse(splittedParameters[1], out showInventory);
                bool.TryParse(splittedParameters[2], out animate);
            }

            if (splittedParameters.Length == 4)
            {
                bool.TryParse(splittedParameters[1], out showInventory);
                bool.TryParse(splittedParameters[2], out animate);
                hasMargin = float.TryParse(splittedParameters[3], NumberStyles.Float, CultureInfo.InvariantCulture, out margin);
                if (hasMargin)
                {
                    // A parsed margin m becomes the same offset on both axes, (m, m).
                    v2Margin = new Vector2(margin, margin);
                }
            }

            if (hasObject)
            {
                CloseUP evt = new CloseUP();
                evt.animate = animate;
                evt.closeUpObject = baseObject.gameObject;
                evt.closeUpObjectOffset = v2Margin;
                evt.showInventory = showInventory;
                yield return CutsceneController.ii.StartCoroutine(evt.IExecute());

            }
            else
            {
                Debug.LogWarning("No Object " + splittedParameters[0] + " found mapped on DEFAULTS. Please map an object to this Key or check the obj unique Name. Aborting!");
            }
        }

        /// <summary>
        /// The first argument is an object key, or Default/default for the default view. Speed
        /// defaults to 1 and margin to 0.75 when those arguments are absent; when present but
        /// unparsable, TryParse leaves them at 0. The default view uses only the speed.
        /// </summary>
        public IEnumerator PanCloseOn(string[] splittedParameters)
        {
            // Check if the call is zooming to the object or to the default zoom and pos
            if (splittedParameters.Length != 1 && splittedParameters.Length != 2 && splittedParameters.Length != 3)
            {
                Debug.LogError("Incorrect Number of parameters for PanCloseOn : Expecting 1 2 or 3, but it has " + splittedParameters.Length + " Aborting!");
                yield break;
            }

            float margin = 0f;
            bool hasObject = false;
            bool zoomTodefault = false;


            BaseObject baseObject = null;
            if (splittedParameters[0] == "Default" || splittedParameters[0] == "default")
            {
                zoomTodefault = true;
            }
            else
            {
                hasObject = Defaults.ii.interactiveObjects.TryGetValue(splittedParameters[0], out baseObject);
            }


            float speed;
            if (splittedParameters.Length >= 2)
            {
                float.TryParse(splittedParameters[1], NumberStyles.Float, CultureInfo.InvariantCulture, out speed);
            }
            else
            {
                speed = 1f;
            }
            
            if (splittedParameters.Length == 3) 
            {
                float.TryParse(splittedParameters[2], NumberStyles.Float, CultureInfo.InvariantCulture, out margin);
            }
            else
            {
                margin = 0.75f;
            }

            if (hasObject)
            {
                PanCloseOn evt = new PanCloseOn();
                evt.baseObject = baseObject;
                evt.speed = speed;
                evt.margin = margin;
                yield return CutsceneController.ii.StartCoroutine(evt.IExecute());
            }
            else
            {
                if (zoomTodefault)
                {
                    PanCloseOnToDefault evt = new PanCloseOnToDefault(speed);
                    yield return CutsceneController.ii.StartCoroutine(evt.IExecute());
                }
                else
                {
                    Debug.LogWarning("No Base Object " + splittedParameters[0] + "defined.");
                }
            }

        }

        /// <summary>
        /// Same speed rule as PanTo: 1 when only the key is given, 0 when the given speed does not
        /// parse. An unknown key only logs a warning.
        /// </summary>
        public IEnumerator ZoomTo(string[] splittedParameters)
        {

            if (splittedParameters.Length != 1 && splittedParameters.Length != 2)
            {
                Debug.LogError("Incorrect Number of parameters for ZoomTo : Expecting 1 2, but it has " + splittedParameters.Length + " Aborting!");
                yield break;
            }

            BaseObject baseObject = null;
            bool hasObject = false;
            
            hasObject = Defaults.ii.interactiveObjects.TryGetValue(splittedParameters[0], out baseObject);

            float speed;
            if (splittedParameters.Length == 2)
            {
                float.TryParse(splittedParameters[1], NumberStyles.Float, CultureInfo.InvariantCulture, out speed);
            }
            else
            {
                speed = 1f;
            }

            if (hasObject)
            {
                ZoomTo evt = new ZoomTo();
                evt.baseObject = baseObject;
                evt.speed = speed;
                // Started without yield, so the line goes on while the zoom runs.
                CutsceneController.ii.StartCoroutine(evt.IExecute());
            }
            else
            {
                Debug.LogWarning("No Base Object " + splittedParameters[0] + "defined.");
            }

        }


        /// <summary>
        /// Speed is 1 when only the key is given, and 0 when the given speed does not parse. Waits
        /// for the pan; an unknown key only logs a warning.
        /// </summary>
        public IEnumerator PanTo(string[] splittedParameters)
        {
            // Sanity check
            if (splittedParameters.Length != 1 && splittedParameters.Length != 2)
            {
                Debug.LogError("Incorrect Number of parameters for PanTo: Expecting 1 or 2, but it has " + splittedParameters.Length + " Aborting!");
                yield break;
            }



            BaseObject baseObject;

            var hasObject = Defaults.ii.interactiveObjects.TryGetValue(splittedParameters[0], out baseObject);

            float speed;
            if (splittedParameters.Length == 2)
            {
                float.TryParse(splittedParameters[1], NumberStyles.Float, CultureInfo.InvariantCulture, out speed);
            }
            else
            {
                speed = 1f;
            }



            PanTo evt = new PanTo();
            if (hasObject)
            {

                evt.baseObject = baseObject;
                evt.speed = speed;
                yield return CutsceneController.ii.StartCoroutine(evt.IExecute());

            }
            else
            {
                Debug.LogWarning("No Base Object " + splittedParameters[0] + "defined.");
            }
        }
   

        /// <summary>
        /// Takes exactly one room key from Defaults.Rooms and switches rooms with main-camera
        /// alignment turned on, then waits a short moment.
        /// </summary>
        public IEnumerator SetActiveRoom(string[] splittedParameters)
        {
            // Sanity check
            if (splittedParameters.Length != 1)
            {
                Debug.LogError("Incorrect Number of parameters for SetActiveRoom(cutTo) : Expecting 1 or 2, but it has " + splittedParameters.Length + " Aborting!");
                yield break;
            }

            Room room;
            Defaults.ii.Rooms.TryGetValue(splittedParameters[0], out room);

            if (room != null)
            {
                SetActiveRoom evt = new SetActiveRoom();
                evt.room = room;
                evt.alignMainCamera = true;

                yield return CutsceneController.ii.StartCoroutine(evt.IExecute());

            }
            else
            {
                Debug.LogWarning("No room <" + splittedParameters[0] + "> defined in DEFAULTS. Make sure you map the room first. Aborting!");
            }

            yield return new WaitForSeconds(0.001f); // Allow frame time
        }

        /// <summary>
        /// Fade speed is 5 when the second argument is missing or unparsable; an unknown room only
        /// logs a warning.
        /// </summary>
        public IEnumerator SetActiveRoomFading(string[] splittedParameters)
        {
            // Sanity check
            if (splittedParameters.Length != 1 && splittedParameters.Length != 2)
            {
                Debug.LogError("Incorrect Number of parameters for SetAxctiveRoomFading (CutToFading): Expecting 1 or 2, but it has " + splittedParameters.Length + " Aborting!");
                yield break;
            }


            Room room;

            Defaults.ii.Rooms.TryGetValue(splittedParameters[0], out room);

            float fadeSpeed = 0.0f;
            bool hasSpeed = false;
            if (splittedParameters.Length == 2)
            {
                hasSpeed = float.TryParse(splittedParameters[1], NumberStyles.Float, CultureInfo.InvariantCulture, out fadeSpeed);
            }

            if (!hasSpeed)
            {
                fadeSpeed = 5f;
            }


            if (room != null)
            {
                SetActiveRoomFading evt = new SetActiveRoomFading();
                room = Defaults.ii.Rooms[splittedParameters[0]];
                evt.room = room;
                evt.fadeSpeed = fadeSpeed;

                yield return CutsceneController.ii.StartCoroutine(evt.IExecute());

            }
            else
            {
                Debug.LogWarning("Set ACtive Room Fading : No room <" + splittedParameters[0] + "> defined in DEFAULTS. Make sure you map the room first. Aborting!");
            }

            yield return new WaitForSeconds(0.001f); // Allow frame time
        }

        /// <summary>
        /// Show maps to true and Hide to false. value starts as true, and the dispatcher passes
        /// only these two names.
        /// </summary>
        public IEnumerator ToggleVisibility(string[] splittedParameters, string method)
        {
            // Sanity check
            if (splittedParameters.Length != 1)
            {
                Debug.LogError("Incorrect Number of parameters for Show/Hide Expecting 1 it has " + splittedParameters.Length + " Aborting!");
                yield break;
            }

            bool value = true;
            if (method == "Show")
            {
                value = true;
            }
            if (method == "Hide")
            {
                value = false;
            }


            BaseObject baseObject;
            var hasObject = Defaults.ii.interactiveObjects.TryGetValue(splittedParameters[0], out baseObject);

            if (hasObject)
            {
                Debug.Log("Set " + baseObject.UniqueName + " visibility to: " + value);

                SpriteRendererVisibility evt = new SpriteRendererVisibility(baseObject, value);
                yield return CutsceneController.ii.StartCoroutine(evt.IExecute());
            }
            else
            {
                Debug.Log("Cant find " + splittedParameters[0] + " as a base Object on DEFAULTS. are you sure its spelled correctly?");
            }
        }

        public IEnumerator SetState(string[] splittedParameters)
        {
            // Sanity check
            if (splittedParameters.Length != 2)
            {
                Debug.LogError("Incorrect Number of parameters for SetState Expecting 2 it has " + splittedParameters.Length + " Aborting!");
                yield break;
            }



            // Matched after ToUpper, so 'hidden' and 'Hidden' both work; any other state aborts
            // before the object lookup.
            string state = splittedParameters[1].ToString().ToUpper();
            if (state != "INTERACTIVE" && state != "NONINTERACTIVE" && state != "HIDDEN")
            {
                Debug.LogError("SetState: State is neither Interactive, NonInteractive nor Hidden. Its " + state + ". Aborting");
                yield break;
            }


            BaseObject baseObject;
            var hasObject = Defaults.ii.interactiveObjects.TryGetValue(splittedParameters[0], out baseObject);

            if (hasObject)
            {
                Debug.Log("Set " + baseObject.UniqueName + " State to: " + state);

                SetState evt = new SetState();
                evt.baseObject = baseObject;
                if (state == "INTERACTIVE")
                {
                    evt.state = ObjectStates.Interactive;
                }
                if (state == "NONINTERACTIVE")
                {
                    evt.state = ObjectStates.NonInteractive;
                }
                if (state == "HIDDEN")
                {
                    evt.state = ObjectStates.Hidden;
                }

                yield return CutsceneController.ii.StartCoroutine(evt.IExecute());
            }
            else
            {
                Debug.Log("Cant find " + splittedParameters[0] + " as a base Object on DEFAULTS. are you sure its spelled correctly?");
            }
        }

        /// <summary>
        /// Requires one argument because &lt;ShowOverlay()&gt; splits into a single empty string.
        /// Any argument text is ignored, but a comma makes two arguments and aborts.
        /// </summary>
        public IEnumerator SetOverlayVisibility(string[] splittedParameters, string method)
        {
            // Sanity check
            if (splittedParameters.Length != 1)
            {
                Debug.LogError(method + " does not allow any parameter, Aborting!");
                yield break;
            }

            bool value = false;
            if (method == "ShowOverlay")
            {
                value = true;
            }
            if (method == "HideOverlay")
            {
                value = false;
            }


            SetOverlayVisibility evt = new SetOverlayVisibility();

            evt.SetVisible = value;

            yield return CutsceneController.ii.StartCoroutine(evt.IExecute());

        }

        /// <summary>
        /// Arguments are a title, an optional subtitle and an optional display time; the time is 3
        /// when missing or unparsable. The time is read only with three arguments, so
        /// &lt;Message(Hi, 5)&gt; shows '5' as the subtitle.
        /// </summary>
        public IEnumerator ShowScreenMessage(string[] splittedParameters)
        {
            // Sanity check

            if (splittedParameters.Length != 1 && splittedParameters.Length != 2 && splittedParameters.Length != 3)
            {
                Debug.LogError("Incorrect Number of parameters for ShowScreenMessage : Expecting  1 or  2 or 3, but it has " + splittedParameters.Length + " Aborting!");
                yield break;
            }


            bool hasTime = false;
            float time;
            if (splittedParameters.Length == 3) // Time set
            {
                hasTime = float.TryParse(splittedParameters[2], NumberStyles.Float, CultureInfo.InvariantCulture, out time); // no time/failed then it will just fade in and out no matter what
            }
            else
            {
                time = 3;
            }


            if (!hasTime)
            {
                time = 3;
            }

            ScreenMessage evt = new ScreenMessage();

            evt.time = time;
            evt.title = splittedParameters[0];
            evt.subTitle = splittedParameters.Length > 1 ? splittedParameters[1] : string.Empty;

            yield return CutsceneController.ii.StartCoroutine(evt.IExecute());

        }
        #region ScreenShake
        /// <summary>
        /// Needs all three arguments. Any that fail to parse fall back to a time of 0, an amount of
        /// 0.7 and a decrease factor of 1. waitEnd is passed to the event unchanged.
        /// </summary>
        public IEnumerator ScreenShake(string[] splittedParameters, bool waitEnd)
        {
            // Sanity check
            if (splittedParameters.Length != 3)
            {
                Debug.LogError("Incorrect Number of parameters for Screen shake : Expecting  3, but it has " + splittedParameters.Length + " Aborting!");
                yield break;
            }

            float shakeTime;
            bool hasShakeTime = float.TryParse(splittedParameters[0], NumberStyles.Float, CultureInfo.InvariantCulture, out shakeTime);

            float shakeAmount;
            bool hasShakeAmount = float.TryParse(splittedParameters[1], NumberStyles.Float, CultureInfo.InvariantCulture, out shakeAmount);

            float decreaseFactor;
            bool hasDecreaseFactor = float.TryParse(splittedParameters[2], NumberStyles.Float, CultureInfo.InvariantCulture, out decreaseFactor);

            if(!hasShakeTime)
            {
                shakeTime = 0f;
            }

            if(!hasShakeAmount)
            {
                shakeAmount = 0.7f;
            }

            if(!hasDecreaseFactor)
            {
                decreaseFactor = 1f;
            }

           
            ScreenShake evt = new ScreenShake();
            evt.shakeTime = shakeTime;
            evt.shakeAmount = shakeAmount;
            evt.decreaseFactor = decreaseFactor;
            evt.waitEnd = waitEnd;
            yield return CutsceneController.ii.StartCoroutine(evt.IExecute());

        }

        #endregion

        /// <summary>
        /// The single time is read with invariant culture. An unparsable value such as '1s' logs a
        /// message and continues without waiting.
        /// </summary>
        public IEnumerator Wait(string[] splittedParameters)
        {


            if (splittedParameters.Length != 1)
            {
                Debug.Log("Incorrect Number of parameters for Wait: Expecting 1, Aborting!");
                yield break;
            }

            Wait waitEvent = new Wait();
            float time = 0.0f;

            bool parsed = float.TryParse(splittedParameters[0], NumberStyles.Float, CultureInfo.InvariantCulture, out time); // get the time

            if (parsed)
            {
                waitEvent.time = time;

                yield return CutsceneController.ii.StartCoroutine(waitEvent.IExecute());
            }
            else
            {
                Debug.Log("Format exception, ant get a number from the parameters");
            }
        }

        /// <summary>
        /// Looks up a TextAsset in Defaults.Dialogues by the key and runs it with the upper-cased
        /// command name as the action, so &lt;Examine(door)&gt; runs EXAMINE on door's asset.
        /// callerAction is passed on. With no asset found, only a log line is written.
        /// </summary>
        public IEnumerator ExecuteAction(string[] splittedParameters, string method)
        {

            // Sanity check
            if (splittedParameters.Length != 1)
            {
                Debug.Log("Incorrect Number of parameters for ExecuteAction: Expecting 1, Aborting!");
                yield break;
            }

            TextAsset textAsset;

            var hasAsset = Defaults.ii.Dialogues.TryGetValue(splittedParameters[0], out textAsset); // check if there is a dialog file asosiated with this key


            ExecuteAction execActEvent = new ExecuteAction();
            execActEvent.callerAction = callerAction;

            if (hasAsset)
            {
                execActEvent.action = method.ToUpper();
                execActEvent.textAsset = textAsset;

                yield return CutsceneController.ii.StartCoroutine(execActEvent.IExecute());
            }
            else
            {
                Debug.Log("Error Parsin Execute Action: " + method + " On " + splittedParameters[0] + ", no text asset found");
            }



        }

        /// <summary>
        /// Indices after the key are kept only if they parse as non-negative integers; others are
        /// dropped silently. For example, (door, 0, x, -1, 2) enables colliders [0, 2], and (door)
        /// alone passes an empty array.
        /// </summary>
        public IEnumerator EnableCollider(string[] splittedParameters)
        {
            // Syntax should be EnableCollider(ObjectKey, CollectionNumber)
            // Sanity check
            if (splittedParameters.Length < 1)
            {
                Debug.Log("Incorrect Number of parameters for EnableCollider: Expecting 1 or more, Aborting!");
                yield break;
            }

            BaseObject baseObject;
            var hasObject = Defaults.ii.interactiveObjects.TryGetValue(splittedParameters[0], out baseObject);

            List<int> colList = new List<int>();
            int[] colliders = null;
            for (int i = 1; i < splittedParameters.Length; i++)
            {
                int x = -1;
                bool isInt = int.TryParse(splittedParameters[i], out x);
                if (isInt && x >= 0)
                {
                    colList.Add(x);
                }
            }
            colliders = colList.ToArray();

            if (hasObject)
            {
                EnableCollider evt = new EnableCollider(baseObject, colliders);

                yield return CutsceneController.ii.StartCoroutine(evt.IExecute());
            }
            else
            {
                Debug.LogWarning("No Object " + splittedParameters[0] + " found mapped on DEFAULTS. Please map an object to this Key or check the obj unique Name. Aborting!");
            }
        }

        /// <summary>
        /// Both the actor and the object must be found. The error names the object and quotes the
        /// line even when only the actor is missing.
        /// </summary>
        public IEnumerator LookAt(string[] splittedParameters, string _message)
        {
            // Syntax should be LookAt(ActorKey, ObjectKey)
            // Sanity check
            if (splittedParameters.Length != 2)
            {
                Debug.LogError("Incorrect Number of parameters for Lookat: Expecting or 2, but it has " + splittedParameters.Length + " Aborting!");
                yield break;
            }

            Actor actor;
            var hasActor = Defaults.ii.DialoggerActors.TryGetValue(splittedParameters[0], out actor);
            BaseObject baseObject;
            var hasObject = Defaults.ii.interactiveObjects.TryGetValue(splittedParameters[1], out baseObject);


            if (hasObject && hasActor)
            {
                LookAt evt = new LookAt();
                evt.obj = baseObject;
                evt.actor = actor;

                yield return CutsceneController.ii.StartCoroutine(evt.IExecute());
            }
            else
            {
                Debug.LogError("No Object " + splittedParameters[1] + " found mapped on DEFAULTS. Please map an object to this Key or check the obj unique Name. Aborting!\nScript: " + _message);
            }

        }


        /// <summary>
        /// Speed is scaled by 0.1 and time is used as given: &lt;Zoom(5, 2)&gt; gives 0.5 and 2,
        /// and &lt;Zoom(5)&gt; gives 0.5 and 0. If the speed does not parse, neither field is set
        /// and the event runs with its own values. The event is not told to wait for its end.
        /// </summary>
        public IEnumerator Zoom(string[] splittedParameters)
        {
            Zoom evt = new Zoom();

            evt.waitEnd = false;

            if (splittedParameters.Length != 1 && splittedParameters.Length != 2)
            {
                Debug.Log("Incorrect Number of parameters for Zoom: Expecting 1 or 2, Aborting!");
                yield break;
            }

            float speed = 0.0f;
            float time = 0.0f;

            bool hasSpeed = false;
            bool hasTime = false;


            hasSpeed = float.TryParse(splittedParameters[0], NumberStyles.Float, CultureInfo.InvariantCulture, out speed);
            if (splittedParameters.Length == 2)
            {
                hasTime = float.TryParse(splittedParameters[1], NumberStyles.Float, CultureInfo.InvariantCulture, out time);
            }



            if (hasSpeed && hasTime)
            {

                evt.speed = speed * 0.1f;
                evt.time = time;
                Debug.Log("Zoominig at: " + speed + " ");
            }
            else if (hasSpeed && !hasTime)
            {

                evt.speed = speed * 0.1f;
                evt.time = 0.0f;
                Debug.Log("Zoominig at: " + speed + " ");
            }

            yield return CutsceneController.ii.StartCoroutine(evt.IExecute());


        }

        // PM: Receives a PM for the player, the top of the icon
        public IEnumerator ReceivePM(string[] splittedParameters)
        {
            // Takes an ID and an optional mode, DEFAULT when omitted. The mode is upper-cased, so
            // 'notification' becomes NOTIFICATION.
            if (splittedParameters.Length != 1 && splittedParameters.Length != 2)
            {
                Debug.Log("Incorrect Number of parameters for Mail/PM: Expecting 1 or 2, Aborting!");
                yield break;
            }



            ReceivePM evt = new ReceivePM();

            string ID = splittedParameters[0];
            string mode = "DEFAULT"; // default as icon from "agenda" holder, can also be a "NOTIFICATION"

            if (splittedParameters.Length == 2)
            {
                mode = splittedParameters[1];
            }

            evt.ID = ID;
            evt.mode = mode.ToUpper();


            yield return CutsceneController.ii.StartCoroutine(evt.IExecute());


        }
        /// <summary>
        /// Like Zoom, but waits for the end and scales speed by 0.01, so &lt;Zoom_w(5, 2)&gt; gives
        /// 0.05. Both arguments are required; if either fails to parse, nothing runs and nothing is
        /// logged.
        /// </summary>
        public IEnumerator Zoom_w(string[] splittedParameters)
        {
            Zoom evt = new Zoom();

            evt.waitEnd = true;

            Debug.Log(splittedParameters.Length);

            if (splittedParameters.Length != 2)
            {
                Debug.Log("Incorrect Number of parameters for Zoom: Expecting 2, Aborting!");
                yield break;
            }


            float speed = 0.0f;
            float time = 0.0f;

            bool hasSpeed = float.TryParse(splittedParameters[0], NumberStyles.Float, CultureInfo.InvariantCulture, out speed);
            bool hasTime = float.TryParse(splittedParameters[1], NumberStyles.Float, CultureInfo.InvariantCulture, out time);



            if (hasSpeed && hasTime)
            {
                evt.speed = speed * 0.01f;
                evt.time = time;

                yield return CutsceneController.ii.StartCoroutine(evt.IExecute());
            }
        }

        /// <summary>
        /// Compares the full method name, while the dispatcher sends any name containing Music
        /// here. MusicPlay, MusicStop and MusicFadeOut wait for the matching JukeBox coroutine, and
        /// every call ends with a short wait.
        /// </summary>
        public IEnumerator MusicEvents(string Method, string[] splittedParameters)
        {
            #region MusictLoadTrack

            // Loads a track clip to the audiosource component
            // Syntax should be LoadTrack(OptionalMusicTrack); Optional Track would be in that case a key to a filename string in "Defaults"
            if (Method == "MusicLoadTrack")
            {

            }

            #endregion

            #region MusicLoadPlayTrack
            // Loads and plays a track clip to the audiosource component
            // Syntax should be LoadTrack( MusicTrack  , Loop);
            if (Method == "MusicLoadAndPlayTrack")
            {


            }

            #endregion

            #region MusicPlay

            // Plays the track with the given index.
            // Syntax should be MusicPlay(TrackIndex);
            if (Method == "MusicPlay")
            {

                // int.Parse throws on a non-numeric track index instead of logging.
                int songIndex = int.Parse(splittedParameters[0]);

                yield return CutsceneController.ii.StartCoroutine(JukeBox.ii.IPlay(songIndex));

            }

            #endregion

            #region MusicStop

            // Stops the current track.
            if (Method == "MusicStop")
            {
                yield return CutsceneController.ii.StartCoroutine(JukeBox.ii.IStop());

            }

            #endregion

            #region Music Pause

            //Pauses the current track.
            if (Method == "MusicPause")
            {

            }

            #endregion

            #region MUSIC SEEK
            if (Method == "MusicSeek")
            {

            }

            #endregion

            #region MusciFadeOut
            if (Method == "MusicFadeOut")
            {
                yield return CutsceneController.ii.StartCoroutine(JukeBox.ii.IFadeOut());
            }

            #endregion


            #region MUSIC Volume 
            if (Method == "MusicVolume")
            {

            }
            #endregion

            #region MUSIC MUTE

            if (Method == "MusicMute")
            {

            }

            #endregion

            #region MUSIC UNMUTE

            if (Method == "MusicUnmute")
            {
            }

            #endregion

            yield return new WaitForSeconds(0.001f); // Allow frame time

        }

        /// <summary>
        /// &lt;MoveTo(key, speed, x, y)&gt; starts from the object's current world position;
        /// &lt;MoveFromTo(key, speed, fromX, fromY, toX, toY)&gt; first places the object at the
        /// start point. Either name accepts either argument count. The target and any given start
        /// are room coordinates, converted by RoomManager for the active room. A speed that fails
        /// to parse becomes 1 with a warning; coordinates that fail to parse abort.
        /// </summary>
        public IEnumerator MoveTo(string Method, string[] splittedParameters)
        {

            if (splittedParameters.Length != 6 && splittedParameters.Length != 4)
            {
                Debug.Log("[Error]" + Method + ":  Incorrect Number of parameters for : Expecting 6 or 4. Found " + splittedParameters.Length + " . Aborting!");
                yield break;
            }

            float speed = 0f;
            float to_X = 0f, to_Y = 0f;
            float from_X = 0f, from_Y = 0f;
            bool hasToX = false;
            bool hasToY = false;
            bool hasFromY = false;
            bool hasFromX = false;
            bool hasSpeed = false;
            BaseObject baseObject;
            var hasObject = Defaults.ii.interactiveObjects.TryGetValue(splittedParameters[0], out baseObject);

            // Get coordinates for current position or from parameters pos

            if (splittedParameters.Length == 4)
            {

                hasSpeed = float.TryParse(splittedParameters[1], NumberStyles.Float, CultureInfo.InvariantCulture, out speed);
                hasToX = float.TryParse(splittedParameters[2], NumberStyles.Float, CultureInfo.InvariantCulture, out to_X);
                hasToY = float.TryParse(splittedParameters[3], NumberStyles.Float, CultureInfo.InvariantCulture, out to_Y);
         
                // Get the current position
                if (hasObject)
                {
                    from_X = baseObject.transform.position.x;
                    from_Y = baseObject.transform.position.y;
                }
                // The current position needs no parsing, so both start flags count as found even
                // when the object lookup failed; that case is caught below.
                hasFromX = true;
                hasFromY = true;
            }
            else
            {
                // Move from pos to pos
                if (splittedParameters.Length == 6)
                {
                    hasSpeed = float.TryParse(splittedParameters[1], NumberStyles.Float, CultureInfo.InvariantCulture, out speed);
                    hasFromX = float.TryParse(splittedParameters[2], NumberStyles.Float, CultureInfo.InvariantCulture, out from_X);
                    hasFromY = float.TryParse(splittedParameters[3], NumberStyles.Float, CultureInfo.InvariantCulture, out from_Y);
                    hasToX = float.TryParse(splittedParameters[4], NumberStyles.Float, CultureInfo.InvariantCulture, out to_X);
                    hasToY = float.TryParse(splittedParameters[5], NumberStyles.Float, CultureInfo.InvariantCulture, out to_Y);
                }

            }

            if (!hasSpeed)
            {
                Debug.LogWarning(Method + ": Couldnt parse speed. Defaultiong to 1 ");
                speed = 1f;
            }

          if(hasObject && hasFromX && hasFromY && hasToX && hasToY)
            {
                // Get from
                // Var init
                float timer = 0.0f;

                Vector2 from = baseObject.transform.position;
                if (splittedParameters.Length == 6)
                {
                    from = RoomManager.ii.GetRelativeCoordinates(RoomManager.ii.ActiveRoom, from_X, from_Y);
                }

                Vector2 to = RoomManager.ii.GetRelativeCoordinates(RoomManager.ii.ActiveRoom, to_X, to_Y);
                Debug.Log("I will move " + baseObject.name + " from " + from + " to: " + to);
                // Start MOVING
                Vector3 DefaultPosition = baseObject.transform.position;
                baseObject.transform.position = from;
                float margin = 0.4f; // Just to take to the target if its close enough

                // Each frame the object moves a fraction timer of its remaining distance, and
                // timer grows by deltaTime * speed / 10, so the motion eases out. With speed 10
                // and 0.02 s frames, timer goes 0.02, 0.04 and so on. The move stops when timer
                // passes 1 or the object is within 0.4 units, without snapping onto the target.
                while (timer <= 1.0f)
                {
                    timer = timer + Time.deltaTime * (speed / 10);
                    Vector3 newPos = Vector2.Lerp(baseObject.transform.position, to, timer);
                    // Vector2.Lerp produces z 0, so the original z is put back each frame.
                    newPos.z = DefaultPosition.z;
                    baseObject.transform.position = newPos;

                    // Arrived to goal? (a margin to nearing to the goal is acceptable)
                    float distance = Vector2.Distance(baseObject.transform.position, to);
                    if (distance < margin)
                    {
                        break;
                    }
                    // Perfect! arrived to goal!
                    if ((Vector2)baseObject.transform.position == to)
                    {
                        break;
                    }
                    yield return new WaitForSeconds(0.001f); // Allow frame time

                }

            }
            else
            {
                if (!hasObject)
                {
                    Debug.LogWarning("No object " + splittedParameters[0] + " Can be found in Defaults. Aborting!");
                    yield break;
                }

                Debug.LogWarning(Method + ": There are errors in the coordinates");
                yield break;
            }


            yield return new WaitForSeconds(0.001f); // Allow frame time

        }

        /// <summary>
        /// Takes an actor key, an object key and an optional x offset, which is 0 if absent or
        /// unparsable. Both keys are read through the dictionary indexer rather than TryGetValue.
        /// Waits for the MoveToObject event, which also receives callerAction.
        /// </summary>
        public IEnumerator WalkTo(string Method, string[] splittedParameters)
        {
            MoveToObject evt = new MoveToObject();
            evt.callerAction = callerAction;
            if (splittedParameters.Length != 2 && splittedParameters.Length != 3)
            {
                Debug.Log("Incorrect Number of parameters for Zoom: Expecting  2, Aborting!");
                yield break;
            }

            

            Actor actor = Defaults.ii.DialoggerActors[splittedParameters[0]];
            BaseObject obj = Defaults.ii.interactiveObjects[splittedParameters[1]];
            float xoffset = 0.0f;


            if (splittedParameters.Length > 2)
            {
                float.TryParse(splittedParameters[2], NumberStyles.Float, CultureInfo.InvariantCulture, out xoffset);
            }


            evt.actor = actor;
            evt.Object = obj;
            evt.xoffset = xoffset; // This is relative to the actor
            Debug.Log(evt.actor);
            Debug.Log(evt.Object);
            yield return CutsceneController.ii.StartCoroutine(evt.IExecute());

        }

        /// <summary>
        /// The actor and room keys are required and abort with a log when not found. The optional
        /// third key names a target object, which is null when absent or not found.
        /// </summary>
        public IEnumerator MoveActorToRoom(string[] splittedParameters)
        {
            MoveActorToRoom evt = new MoveActorToRoom();
            evt.callerAction = callerAction;

            if (splittedParameters.Length != 2 && splittedParameters.Length != 3)
            {
                Debug.Log("Incorrect Number of parameters for Zoom: Expecting  2, Aborting!");
                yield break;
            }

            BaseObject obj = null;
            Actor actor;
            bool hasActor = Defaults.ii.DialoggerActors.TryGetValue(splittedParameters[0], out actor);

            Room room;
            bool hasRoom = Defaults.ii.Rooms.TryGetValue(splittedParameters[1], out room);

            bool hasTarget;
            if (splittedParameters.Length == 3)
            {
                hasTarget = Defaults.ii.interactiveObjects.TryGetValue(splittedParameters[2], out obj); // Optional object, if not assing player;
            }else {
                hasTarget = false;
            }

            if (!hasActor)
            {
                Debug.Log("Error(MoveActorToRoom): No actor " + splittedParameters[0] + " found in DEFAULTS. Aborting");
                yield break;
            }

            if (!hasRoom)
            {
                Debug.Log("Error(MoveActorToRoom): No room  " + splittedParameters[1] + " found in DEFAULTS. Aborting");
                yield break;
            }
            if (!hasTarget)
            {
               obj  = null;
              
            }

            


            evt.actor = actor;
            evt.room = room;
            evt.target = obj;
         
            yield return CutsceneController.ii.StartCoroutine(evt.IExecute());

        }


        public IEnumerator ColorEvents(string Method, string[] splittedParameters)
        {

            yield return new WaitForSeconds(0.001f); // Allow frame time
        }

        /// <summary>
        /// Exact names only. QuestStart needs the quest already in questList, which a '=' data tag
        /// can create; QuestEnd and QuestUpdate pass the name on without a check.
        /// </summary>
        public IEnumerator QuestEvents(string Method, string[] splittedParameters)
        {


            #region QuestStart
            if (Method == "QuestStart")
            {
                if (splittedParameters.Length != 1)
                {
                    Debug.Log("Incorrect Number of parameters for QuestStart: Expecting 1, Aborting!");
                    yield break;
                }
                QuestStart evt = new QuestStart();
                if (!QuestManager.ii.questList.ContainsKey(splittedParameters[0]))
                {
                    Debug.Log(string.Format("No quest {0} found, aborting", splittedParameters[0]));
                    yield break;
                }
                evt.quest = splittedParameters[0];

                yield return CutsceneController.ii.StartCoroutine(evt.IExecute());
            }

            #endregion
            #region QuestEnd
            if (Method == "QuestEnd")
            {
                if (splittedParameters.Length != 1)
                {
                    Debug.Log("Incorrect Number of parameters for QuestEnd: Expecting 1, Aborting!");
                    yield break;
                }



                QuestEnd evt = new QuestEnd();

                evt.quest = splittedParameters[0];

                yield return CutsceneController.ii.StartCoroutine(evt.IExecute());
            }

            #endregion

            #region QuestUpdate

            if (Method == "QuestUpdate")
            {
                if (splittedParameters.Length != 2)
                {
                    Debug.Log("Incorrect Number of parameters for QuestUpdate: Expecting 2, Aborting!");
                    yield break;
                }

                QuestUpdate evt = new QuestUpdate();

                evt.quest = splittedParameters[0];
                // QuestUpdate's text is the second argument, so it cannot contain a comma.
                evt.text = splittedParameters[1];

                yield return CutsceneController.ii.StartCoroutine(evt.IExecute());

                yield return new WaitForSeconds(0.001f); // Allow frame time
            }
            #endregion

            #region Properties/Conditionals

            if (Method == "GetQuestStatus")
            {
                if (splittedParameters.Length != 1)
                {
                    Debug.Log("Incorrect Number of parameters for GetQuestStatus: Expecting 1, Aborting!");
                    yield break;
                }

                if (QuestManager.ii.GetQuest(splittedParameters[0]) != null)
                {
                    string returnedQuestStatus = QuestManager.ii.GetQuest(splittedParameters[0]).State;
                }

            }
            #endregion
        }





    }
}
