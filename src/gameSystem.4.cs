/*
 * Pulls marked segments out of message text. One method finds the first "T(" marker and stores
 * whatever follows the next ')' into the top_msg slot returned by get_top_msg_idx2. The other two
 * copy '%'-marked segments into StringBuilders passed in by the caller, appending to whatever they
 * already hold.
 */
using UnityEngine;

public partial class gameSystem {
	
    private void del_msg_com(GameLib app, string msg){
        int j,i;
        int last;
        string p;
        int flag;
        p = msg;
        last = msg.Length;

        // Leaves j at the 'T' of the first "T(", or at last when there is none, so the next loop
        // does nothing.
        for(j=0; j < last; j++){
            if(p[j] == 'T'){
                if(j + 1 < last && p[j+1] == '(' ){
                    break;
                }
            }
        }

        flag = 0;
        for(; j < last; j++){
            // flag makes only the first ')' count; e.g. "xT(5)hi)" stores "hi)".
            if(flag == 0){
                if(p[j] == ')'){
                    if(j < last){
                        i = get_top_msg_idx2(app);
                        if(i >= 0){
                            // A ')' at the very end stores an empty string.
                            app.top_msg[i] = msg.Substring(j+1);
                        }
                    }
                    flag = 1;
                }
            }
        }
    }

    private void del_msg_str(GameLib app, System.Text.StringBuilder ret_msg, string msg){
        {
            int i;
            int last;
            last = msg.Length;
            for (i = 0; i < last; i++) {
                if (msg[i] == '%') {
                    // Copies from '%' through the first ')', or to the end if there is none; e.g.
                    // "a%(1)b%c" yields "%(1)%c".
                    for (; i < last; i++) {
                        ret_msg.Append(msg.Substring(i, 1));
                        if (msg[i] == ')') {
                            break;
                        }
                    }

                }
            }
        }
    }

    private void del_com_str(GameLib app, System.Text.StringBuilder ret_msg, System.Text.StringBuilder ret_msg2, string msg){
        {
            int i;
            int last;
            last = msg.Length;
            
            for(i = 0; i < last; i++){
                if(msg[i] == '%'){
                    ret_msg2.Append(msg.Substring(i, 1));
                    // Steps past the opening '%', which only ret_msg2 keeps; the closing '%' goes
                    // into neither builder because the outer i++ skips it. E.g. "ab%cd%e" gives
                    // ret_msg "abe" and ret_msg2 "ab%cde".
                    i++;
                    for(; i < last; i++)
                    {
                        if(msg[i] == '%'){
                            break;
                        }
                        ret_msg2.Append(msg.Substring(i,1));
                    }
                }else{
                    ret_msg.Append(msg.Substring(i, 1));
                    ret_msg2.Append(msg.Substring(i,1));
                }
            }
        }
    }
}
