/*
 * Loads the question group once from ChoiceQuestion.json through U3DToWebGL. QuestionCount stays 0
 * until the callback stores a group that has questions.
 */
using System;

public class ChoiceLoader
{
    private static bool isInit;

    private static string jsonFileName = "ChoiceQuestion";

    internal static QuestionDataGroup QuestionGroup { get; private set; }

    public static int QuestionCount
    {
        get { return QuestionGroup == null ? 0 : QuestionGroup.questionDatas == null ? 0 : QuestionGroup.questionDatas.Length; }
    }

    public static void Init()
    {
        if (isInit == true) return;
        // The flag is set before loading, so later calls never retry, even if the first call
        // loaded nothing.
        isInit = true;

        if (String.IsNullOrEmpty(jsonFileName) == true) return;
        U3DToWebGL.LoadChoiceQuestions(jsonFileName + ".json", value => QuestionGroup = value);
    }
}
