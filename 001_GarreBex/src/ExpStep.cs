using UnityEngine;

/// <summary>
/// Record of one experiment step; start and end times are in milliseconds while timeUsed and
/// expectTime are in seconds, e.g. 90000 ms elapsed is 90 s.
/// </summary>
public class ExpStep {

    //步骤序号
    public int seq;
    //标题
    public string title;
    //起始时间（毫秒）
    public long startTime;
    //结束时间（毫秒）
    public long endTime;
    //用时（秒）
    public int timeUsed;
    //预期时间（秒）
    public int expectTime;
    //满分
    public int maxScore;
    //得分
    public int score;
    //实验重做次数
    public int repeatCount;
    //评价
    public string evaluation;
    //评分模式 "1" 按时间评分, "2" 按精度评分, "3"按步骤评分, "4"按任务点评分
    public string scoringModel;
    //备注
    public string remarks;
}
