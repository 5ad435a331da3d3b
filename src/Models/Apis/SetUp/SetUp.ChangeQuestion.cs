/*
 * Request for /registers/change-question that sends a secret question type number and its answer,
 * both set in the constructor. The type is a plain integer and its range is not checked here.
 */
namespace President.Models.Apis.SetUp
{
    [Networking.EntryPoint("/registers/change-question")]
    public class ChangeQuestion : Networking.Api<None>
    {
        [Networking.PostParam("secretQuestionType")]
        protected int m_questionType;

        [Networking.PostParam("secretQuestionAnswer")]
        protected string m_questionAnswer;

        public ChangeQuestion(int questionType, string questionAnwser)
        {
            m_questionType = questionType;
            m_questionAnswer = questionAnwser;
        }
    }
}
