/*
 * Records one text line's span in a mesh vertex stream, six vertices per character; for example
 * startVertexIndex 12 and length 3 give VertexCount 18 and EndVertexIndex 29.
 */
using UnityEngine;

public class Line
{
    public int StartVertexIndex
    {
        get
        {
            return _startVertexIndex;
        }
    }

    public int EndVertexIndex
    {
        get
        {
            return _endVertexIndex;
        }
    }

    public int VertexCount
    {
        get
        {
            return _vertexCount;
        }
    }


    private  int  _startVertexIndex;  //开始点

    private  int  _endVertexIndex;   //结束点
    private  int  _vertexCount;  //点数量

    public Line(int startVertexIndex, int length)
    {
        _startVertexIndex = startVertexIndex;
        _endVertexIndex = length * 6 - 1 + startVertexIndex;
        _vertexCount = length * 6;

    }



}
