/*
 * Widens character spacing of a UI Text by editing its generated mesh. The text is split on
 * newlines into Line spans over the triangle vertex stream, six vertices per character. Each
 * character after a line's first moves right by _textSpacing times its index in that line, and the
 * moved vertices are written back to the four-per-quad VertexHelper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    #region 序列化成员



    public float _textSpacing = 1f;

    #endregion


    public override void ModifyMesh(VertexHelper vh)
    {

        if (!IsActive() || vh.currentVertCount == 0)
        {
            return;
        }

        //实际组件
        Text _text = GetComponent<Text>();

        if (_text == null)
        {
            Debug.LogError("Missing Text component");
            return;
        }

        List<UIVertex> verteces = new List<UIVertex>();

        vh.GetUIVertexStream(verteces);

        string[] lineTexts = _text.text.Split('\n');  //切割字符串

        Line[] _lines = new Line[lineTexts.Length];


        //构建Line行信息
        for (int i = 0; i < _lines.Length; i++)
        {
            //第一行
            if (i == 0)
            {
                _lines[i] = new Line(0, lineTexts[i].Length + 1);

            }
            //第二行到最后第二行
            else if (i > 0 && i < _lines.Length - 1)
            {
                _lines[i] = new Line(_lines[i - 1].EndVertexIndex + 1, lineTexts[i].Length + 1);

            }
            //最后一行无换行符 所以要-1
            else
            {
                _lines[i] = new Line(_lines[i - 1].EndVertexIndex + 1, lineTexts[i].Length);

            }
        }



        for (int i = 0; i < _lines.Length; i++)
        {
            //开始调整line行的第一个顶点
            for (int j = _lines[i].StartVertexIndex + 6; j <= _lines[i].EndVertexIndex; j++)
            {
                //防止数组溢出
                if (j < 0 || j >= verteces.Count)
                {
                    continue;
                }


                //储存临时数据
                UIVertex vertex = verteces[j];


                // (j - start) / 6 is the character's index in its line, so the second character
                // moves one spacing and the third moves two.
                vertex.position += new Vector3(_textSpacing * ((j - _lines[i].StartVertexIndex) / 6), 0, 0);


                verteces[j] = vertex;


                //重新赋值
                if (j % 6 <= 2)
                {
                    vh.SetUIVertex(vertex, j / 6 * 4 + j % 6);

                }

                if (j % 6 == 4)
                {
                    vh.SetUIVertex(vertex, (j / 6) * 4 + j % 6 - 1);
                }
            }
        }

    }

}
