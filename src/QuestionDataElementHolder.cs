/*
 * Holds quiz questions for five series in a ScriptableObject shared through a static instance.
 * TestQuestions is one question with its answer text and answer voice in six languages.
 * QuestionDataElementHolder keeps one list per series, and readAsset or ReadAssetExcel replaces
 * the shared instance.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class TestQuestions
{
    public string ID;
    /// <summary>
    /// 问题
    /// </summary>
    public string m_questions;
    /// <summary>                                                                      
    /// 回答中文
    /// </summary>
    public string m_answer_CH;
    /// <summary>
    /// 回答英文
    /// </summary>
    public string m_answer_EN;
    /// <summary>
    /// 意大利语回答
    /// </summary>
    public string m_answer_IT;
    /// <summary>
    /// 西班牙语回答
    /// </summary>
    public string m_answer_SP;
    /// <summary>
    /// 德语回答
    /// </summary>
    public string m_answer_DE;
    /// <summary>
    /// 法语回答
    /// </summary>
    public string m_answer_FR;
    /// <summary>
    /// 回答语音中文
    /// </summary>
    public string m_answer_voice_CH;
    /// <summary>
    /// 回答语音英文
    /// </summary>
    public string m_answer_voice_EN;
    /// <summary>
    /// 意大利语回答语音
    /// </summary>
    public string m_answer_voice_IT;
    /// <summary>
    /// 西班牙回答语音
    /// </summary>
    public string m_answer_voice_SP;
    /// <summary>
    /// 德语回答语音
    /// </summary>
    public string m_answer_voice_DE;
    /// <summary>
    /// 法语回答语音
    /// </summary>
    public string m_answer_voice_FR;

    public TestQuestions()
    {
    }
    /// <summary>
    /// 赋值
    /// </summary>
    /// <param name="_questions"></param>
    public void SetValue(TestQuestions _questions)
    {
        // Copies all fourteen fields one by one; a null argument throws.
        ID = _questions.ID;
        m_questions = _questions.m_questions;
        m_answer_CH = _questions.m_answer_CH;
        m_answer_EN = _questions.m_answer_EN;
        m_answer_IT = _questions.m_answer_IT;
        m_answer_SP = _questions.m_answer_SP;
        m_answer_DE = _questions.m_answer_DE;
        m_answer_FR = _questions.m_answer_FR;
        m_answer_voice_CH = _questions.m_answer_voice_CH;
        m_answer_voice_EN = _questions.m_answer_voice_EN;
        m_answer_voice_IT = _questions.m_answer_voice_IT;
        m_answer_voice_SP = _questions.m_answer_voice_SP;
        m_answer_voice_DE = _questions.m_answer_voice_DE;
        m_answer_voice_FR = _questions.m_answer_voice_FR;
    }
}

public class QuestionDataElementHolder : ScriptableObject
{
    /// <summary>
    /// The five lists use the same series names as DataTypeManager.ModelSeries, including oceam.
    /// </summary>
    public List<TestQuestions> question_animal;
    public List<TestQuestions> question_oceam;
    public List<TestQuestions> question_vehicle;
    public List<TestQuestions> question_fruit;
    public List<TestQuestions> question_dinosaur;

    /// <summary>
    /// This is static, so the instance methods below replace the holder that every caller of
    /// Instances sees.
    /// </summary>
    private static QuestionDataElementHolder instances;
    public static QuestionDataElementHolder Instances
    {
        get
        {
            // Until a load has run, this creates a holder with no loaded questions.
            if (instances == null)
            {
                instances = new QuestionDataElementHolder();
            }
            return instances;
        }
    }
    public void readAsset(string name)
    {
        // Unlike the other holders, the name is used as the full Resources path, with no GameData
        // prefix.
        Object asset = Resources.Load<Object>(name);
        // A failed load leaves instances null, so Instances creates an empty holder again. An
        // asset of another type throws InvalidCastException.
        instances = (QuestionDataElementHolder)asset;
    }
    public void ReadAssetExcel(Object asset)
    {
        instances = (QuestionDataElementHolder)asset;
    }
}
