/*
 * Samples a Bezier curve of any order in the XY plane. CreateBezierPoints evaluates
 * MultiPointBezier at evenly spaced t values, and erxiangshi supplies the binomial weights for
 * each anchor.
 */
using System.Collections.Generic;
using UnityEngine;

//贝塞尔曲线计算器
public class BezierPath : MonoBehaviour
{
    Vector3 endPos;  //最终延伸的结束点

    /// <summary>  
    /// 计算贝塞尔曲线上的点的位置  配合UI使用
    /// </summary>  
    /// <param name="anchorpoints">锚点（就是通过创建好的对象得到的坐标点）</param>  -->需要提前格式化后在本方法计算
    /// <param name="pointsAmount">绘制点的数量</param>  -->用于blend
    /// <returns></returns>  
    public static List<Vector3> CreateBezierPoints(List<Vector3> anchorpoints, int pointsAmount)
    {
        List<Vector3> bezierPoints = new List<Vector3>();

        for (int i = 0; i < pointsAmount; i++)
        {
            // t runs from 0 up to (pointsAmount - 1) / pointsAmount, so the last anchor itself is
            // never sampled. With 4 points, t takes the values 0, 0.25, 0.5 and 0.75.
            Vector3 point = MultiPointBezier(anchorpoints, (float)i / pointsAmount);
            bezierPoints.Add(point);
        }

        return bezierPoints;
    }

    /// <summary>  
    /// 贝塞尔公式  计算相应t相应的坐标  配合CreateBezierPoints使用
    /// </summary>  
    /// <param name="points"></param> -->由CreateBezierPoints单独取出的Vector3
    /// <param name="t"></param> -->由CreateBezierPoints计算后得到的值
    /// <returns></returns>  
    private static Vector3 MultiPointBezier(List<Vector3> points, float t)
    {
        // Bernstein form: each anchor is weighted by C(n, i)·(1-t)^(n-i)·t^i, where n = count - 1.
        // z is always 0.
        int count = points.Count;
        float x = 0, y = 0;
        for (int i = 0; i < count; i++)
        {
            Vector3 p = points[i];
            x += p.x * (Mathf.Pow(1 - t, count - 1 - i)) * Mathf.Pow(t, i) * erxiangshi(count - 1, i);
            y += p.y * (Mathf.Pow(1 - t, count - 1 - i)) * Mathf.Pow(t, i) * erxiangshi(count - 1, i);
        }
        return new Vector3(x, y, 0);
    }
    //计算二项式的系数  
    private static float erxiangshi(int start, int end)
    {
        float part1 = 1;
        float part2 = 1;
        // Computes n!/((n-k)!·k!) as a running product. For start = 3, end = 2: part1 = 3·2 = 6,
        // part2 = 2·1 = 2, result 3. end = 0 gives 1.
        for (; end > 0; end--)
        {
            part1 = part1 * (start);
            part2 = part2 * (end);
            start--;
        }
        return (part1 / part2);
    }
}
